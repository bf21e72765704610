/*
 * Gives the graph 1 or 0 for whether Unit's attack range, as held on the unit, covers Tile.
 * GetValue reads both slots by the names GenerateInputSlots declares, so those strings must match.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// 1 when Unit can attack Tile this turn (moving first where it may), else 0.
	/// </summary>
	[LogicNode("Is Tile In Attack Range")]
	public class IsTileInAttackRangeSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			// A unit with no active range scores 0 instead of being dereferenced.
			if (unit.activeRange == null)
			{
				return 0f;
			}
			// The bool maps to 1 or 0 so the result can feed float formula nodes.
			return unit.activeRange.IsLocationInAttackRange(GetInputSlotValue<TileModel>("Tile")) ? 1f : 0f;
		}
	}
}
