using System.Collections.Generic;
using UnityEngine;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How well a new unit of type UnitType answers the opponent's army: the mean, over the opponent's units,
	/// of the share of each one's full HP that the type's best attack takes off (0..1). 0 when the opponent
	/// has no units or the type is unknown.
	/// </summary>
	[StrategyNode("Opening Unit Utility")]
	public class OpeningUnitUtilityNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<string>("UnitType", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			string unitType = GetInputSlotValue<string>("UnitType");
			MatchModel match = sensorData.GetData(SparkSensorDataKeys.CurrentMatch);
			PlayerStateModel opponent = match.state.playerStates.GetOpponent(sensorData.GetData(SparkSensorDataKeys.ControllingPlayer));
			UnitModel unit = unitType == null ? null : SparkHacks.GetUnitModel(unitType);
			if (unit == null || opponent.units.Count == 0)
			{
				return 0f;
			}
			float utility = 0f;
			foreach (UnitModel enemy in opponent.units)
			{
				if (enemy.hpMax > 0)
				{
					utility += Mathf.Clamp01((float) SparkHacks.GetHighestDamageAgainstUnit(unit, enemy) / enemy.hpMax);
				}
			}
			return utility / opponent.units.Count;
		}
	}
}
