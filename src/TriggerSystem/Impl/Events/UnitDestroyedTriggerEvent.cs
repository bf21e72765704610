using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when a unit's view reports its destruction (UnitDestroyedSignal; a building's unit too).
	/// An optional unit parameter limits it to that unit. The unit is kept in the data bank as
	/// TRIGGERING_UNIT.
	/// </summary>
	[TriggerEvent("UnitDestroyed", "Unit destroyed", TriggerCateogy.Unit, "Fires when a unit is destroyed.",
		"When ({0}) is destroyed.", typeof(UnitDestroyedSignal))]
	public class UnitDestroyedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Unit (optional)")]
		UnitModel unit { get { return GetParamValue<UnitModel>(0); } }

		[TriggerDataBank("The destroyed unit.", "TRIGGERING_UNIT")]
		UnitModel triggeringUnit { set { SetRoundValue("TRIGGERING_UNIT", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			UnitModel destroyedUnit = (UnitModel)signalValues[0];
			if (HasParam(0) && unit != destroyedUnit)
			{
				return false;
			}

			triggeringUnit = destroyedUnit;
			return true;
		}
	}
}
