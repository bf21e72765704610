using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when one unit hits another (UnitAttackedUnitSignal; a counter attack dispatches it again
	/// with the roles swapped). Optional attacker and target parameters limit it to those units. The
	/// attacker, target and damage are kept in the data bank as ATTACKING_UNIT, TARGET_UNIT and
	/// ATTACK_DAMAGE.
	/// </summary>
	[TriggerEvent("UnitAttack", "Unit attack", TriggerCateogy.Unit, "Fires when a unit attacks another.",
		"When ({0}) attacks ({1}).", typeof(UnitAttackedUnitSignal))]
	public class UnitAttackTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Attacker (optional)")]
		UnitModel attacker { get { return GetParamValue<UnitModel>(0); } }

		[TriggerParam(1, Key = "Target (optional)")]
		UnitModel target { get { return GetParamValue<UnitModel>(1); } }

		[TriggerDataBank("The attacking unit.", "ATTACKING_UNIT")]
		UnitModel attackingUnit { set { SetRoundValue("ATTACKING_UNIT", value); } }

		[TriggerDataBank("The attacked unit.", "TARGET_UNIT")]
		UnitModel targetUnit { set { SetRoundValue("TARGET_UNIT", value); } }

		[TriggerDataBank("The damage dealt.", "ATTACK_DAMAGE")]
		int attackDamage { set { SetRoundValue("ATTACK_DAMAGE", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			UnitModel attackingModel = (UnitModel)signalValues[0];
			UnitModel targetModel = (UnitModel)signalValues[1];
			if (HasParam(0) && attacker != attackingModel)
			{
				return false;
			}
			if (HasParam(1) && target != targetModel)
			{
				return false;
			}

			attackingUnit = attackingModel;
			targetUnit = targetModel;
			attackDamage = (int)signalValues[2];
			return true;
		}
	}
}
