using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit of the current match with the uid, including units carried by others; null when no
	/// unit has it.
	/// </summary>
	[TriggerValue("RetrieveUnitModelByUid", "Unit by UID", TriggerCateogy.Unit, "unit with UID ({0})")]
	public class RetrieveUnitModelByUidValue : TriggerValue<UnitModel>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Unit UID")]
		private int unitUid
		{
			get { return GetParamValue<int>(0); }
		}

		public override UnitModel GetValue()
		{
			int uid = unitUid;
			PlayerStateCollection playerStates = currentMatchService.currentMatch.state.playerStates;

			for (int i = 0; i < playerStates.Count; i++)
			{
				List<UnitModel> units = playerStates[i].units;
				for (int j = 0; j < units.Count; j++)
				{
					UnitModel unit = units[j];
					// A carrier is checked before its cargo, and the first match in player order
					// wins when uids repeat.
					if (unit.uid == uid)
					{
						return unit;
					}

					// Only one level is searched: a unit loaded inside a loaded unit is not found.
					if (unit.loadedUnits != null)
					{
						UnitModel loadedUnit = unit.loadedUnits.Find(loaded => loaded.uid == uid);
						if (loadedUnit != null)
						{
							return loadedUnit;
						}
					}
				}
			}

			return null;
		}
	}
}
