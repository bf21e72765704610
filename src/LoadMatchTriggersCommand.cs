/*
 * Reads the trigger scripts listed in the match settings and registers them with the trigger
 * service as one group under the key MATCH_TRIGGERS. The loader is initialised with the scene
 * root's trigger and action containers before the group is built around it. The group is activated
 * right after it is added.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Impl;
using UnityEngine;

namespace RalveZa {
	public class LoadMatchTriggersCommand : Command {
		[Inject]
		public ITriggerService triggerService { get; set; }

		[Inject]
		public ITriggerDataLoader triggerDataLoader { get; set; }

		[Inject]
		public ITriggerDataProvider triggerDataProvider { get; set; }

		[Inject]
		public MatchModel paramMatch { get; set; }

		public override void Execute() {
			MatchSceneRoot sceneRoot = (MatchSceneRoot)GameScene.MATCH.contextView;
			InitializeTriggers(sceneRoot.triggerContainer, sceneRoot.actionContainer, paramMatch);
		}

		private void InitializeTriggers(GameObject triggerContainer, GameObject actionContainer, MatchModel match) {
			List<TriggerScriptInfo> matchTriggerInfos = triggerDataProvider.GetTriggerFromMatch(match.settings.vo);
			triggerDataLoader.Init(triggerContainer, actionContainer, matchTriggerInfos);
			// The same key names the group and is used to add and activate it, so all three
			// strings must stay equal.
			ITriggerGroup matchTriggers = new TriggerGroup("MATCH_TRIGGERS", triggerDataLoader);
			triggerService.AddTriggerGroup("MATCH_TRIGGERS", matchTriggers);
			triggerService.ActivateTriggers("MATCH_TRIGGERS");
		}
	}
}
