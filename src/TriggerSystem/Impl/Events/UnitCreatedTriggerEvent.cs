using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the player command service has executed a create-unit command (deploy, or a unit made
	/// by a trigger). An optional unit type parameter limits it to units of that type id. The new unit
	/// is kept in the data bank as TRIGGERING_UNIT and LAST_CREATED_UNIT.
	/// </summary>
	[TriggerEvent("UnitCreated", "Unit created", TriggerCateogy.Unit, "Fires when a unit has been created.",
		"When a ({0}) unit is created.", typeof(ExecuteCommandEndSignal))]
	public class UnitCreatedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Unit type (optional)")]
		string unitType { get { return GetParamValue<string>(0); } }

		[TriggerDataBank("The created unit.", "TRIGGERING_UNIT")]
		UnitModel triggeringUnit { set { SetRoundValue("TRIGGERING_UNIT", value); } }

		[TriggerDataBank("The created unit.", "LAST_CREATED_UNIT")]
		UnitModel lastCreatedUnit { set { SetRoundValue("LAST_CREATED_UNIT", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			BaseCreateUnitPlayerCommand createCommand = signalValues[0] as BaseCreateUnitPlayerCommand;
			if (createCommand == null || createCommand.commandResult == null || createCommand.commandResult.unitCreated == null)
			{
				return false;
			}

			UnitModel createdUnit = createCommand.commandResult.unitCreated;
			if (HasParam(0) && unitType != createCommand.unitVoId)
			{
				return false;
			}

			triggeringUnit = createdUnit;
			lastCreatedUnit = createdUnit;
			return true;
		}
	}
}
