using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the match removes a killed unit (UnitKilledUnitSignal, with the unit and its owner).
	/// An optional player parameter limits it to units that player owned. The unit is kept in the data
	/// bank as KILLED_UNIT, its owner as KILLED_UNIT_OWNER.
	/// </summary>
	[TriggerEvent("UnitKilledUnit", "Unit killed", TriggerCateogy.Unit, "Fires when a unit is killed in the match.",
		"When a unit of ({0}) is killed.", typeof(UnitKilledUnitSignal))]
	public class UnitKilledUnitTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Owner (optional)")]
		PlayerStateModel owner { get { return GetParamValue<PlayerStateModel>(0); } }

		[TriggerDataBank("The killed unit.", "KILLED_UNIT")]
		UnitModel killedUnit { set { SetRoundValue("KILLED_UNIT", value); } }

		[TriggerDataBank("The player who owned the killed unit.", "KILLED_UNIT_OWNER")]
		PlayerStateModel killedUnitOwner { set { SetRoundValue("KILLED_UNIT_OWNER", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			UnitModel unit = (UnitModel)signalValues[0];
			PlayerStateModel unitOwner = (PlayerStateModel)signalValues[1];
			if (HasParam(0) && owner != unitOwner)
			{
				return false;
			}

			killedUnit = unit;
			killedUnitOwner = unitOwner;
			return true;
		}
	}
}
