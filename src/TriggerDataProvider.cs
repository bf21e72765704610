/*
 * Loads trigger scripts, one per manifest, and works out which trigger manifests a match needs.
 * AddHashes lists "id;hash" entries for the match's own triggers, its objectives' triggers and the
 * universal triggers. LoadFromHashes then appends every other known trigger manifest, resets, and
 * loads the lot. Objective triggers are found through the injected objective data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
	public class TriggerDataProvider :
		AbstractVersionedKeyedGameDataProvider<SwfTriggerCollectionVO>, ITriggerDataProvider
	{
		[Inject]
		public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }

		public List<string> GetTriggersOfType(TriggerType triggerType)
		{
			// Matches on the type's typeId and returns only the trigger ids.
			return GetData().Where(t => t.type == triggerType.typeId).Select(t => t.id).ToList();
		}

		protected override string GetDataId()
		{
			return "/trigger/*";
		}

		protected override DataLoadMethod GetDataLoadMethod()
		{
			return DataLoadMethod.OneItemPerManifest;
		}

		public override void LoadFromHashes(Dictionary<string, List<string>> hashDict, Action<bool, string> doneCallback)
		{
			List<string> triggerHashes = hashDict[GetDataId()];
			// Each group contributes its first manifest as "id;hash", and entries already listed
			// are skipped.
			List<string> missionTriggerHashes = GetAllTriggerManifests().Select(
				m => m.First().id + ";" + m.First().hash).Where(h => !triggerHashes.Contains(h)).ToList();
			// Changes the list stored in hashDict in place.
			triggerHashes.AddRange(missionTriggerHashes);
			CleanUp();
			allCompleteCallback = doneCallback;
			LoadHashes(triggerHashes);
		}

		public override void AddHashes(MatchSettingsVO settings, Dictionary<string, List<string>> hashDict)
		{
			List<string> matchTriggers = GetTriggerFromMatch(settings).Select(ts => ts.triggerScriptId).ToList();
			// Dictionary.Add throws if the key already exists, so this runs once per dictionary.
			hashDict.Add(GetDataId(), GetAllTriggerManifests().Where(
				m => matchTriggers.Contains(m.First().id)).Select(m => m.First().id + ";" + m.First().hash).ToList());
		}

		protected IEnumerable<IGrouping<string, ManifestFileVO>> GetAllTriggerManifests()
		{
			// Manifests sharing a hash fall into one group, so identical content is counted once.
			return loadedManifests.Values.GroupBy(v => v.hash);
		}

		/// <summary>
		/// Order is match triggers, then objective triggers, then universal ones; duplicates are
		/// kept.
		/// </summary>
		public List<TriggerScriptInfo> GetTriggerFromMatch(MatchSettingsVO settings)
		{
			List<TriggerScriptInfo> returnlist = new List<TriggerScriptInfo>();
			returnlist.AddRange(GetMatchTriggers(settings));
			returnlist.AddRange(GetMatchObjectiveTriggers(settings));
			returnlist.AddRange(GetUniversalMatchTriggers());
			return returnlist;
		}

		private List<TriggerScriptInfo> GetMatchTriggers(MatchSettingsVO settings)
		{
			return settings.trigger_ids.ConvertAll(
				triggerId => new TriggerScriptInfo(triggerId, null));
		}

		private List<TriggerScriptInfo> GetUniversalMatchTriggers()
		{
			return GetTriggersOfType(TriggerType.UNIVERSAL_MATCH).ConvertAll(
				triggerId => new TriggerScriptInfo(triggerId, null));
		}

		private List<TriggerScriptInfo> GetMatchObjectiveTriggers(MatchSettingsVO settings)
		{
			List<TriggerScriptInfo> returnList = new List<TriggerScriptInfo>();
			List<string> objectiveIds = settings.objective_ids;
			for (int i = 0; i < objectiveIds.Count; i++)
			{
				var objectiveId = objectiveIds[i];
				if (objectiveData.ContainsKey(objectiveId))
				{
					MissionObjectiveVO mvo = objectiveData[objectiveId];
					string triggerId = mvo.trigger_id;
					TriggerScriptInfo triggerScript = new TriggerScriptInfo(triggerId, null);
					// Seeds the script's databank with the objective it serves.
					triggerScript.initialDatabankValues.Add(new DataBankValue("OBJECTIVE_ID", objectiveId));
					returnList.Add(triggerScript);
				}
				else
				{
					// An unknown objective is logged and skipped, so the match still loads without
					// its trigger.
					Logger.Error("could not find data for objective : " + objectiveId);
				}
			}
			return returnList;
		}
	}
}
