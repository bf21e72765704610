using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The tiles the unit can walk to from where it stands this turn.
	/// </summary>
	[TriggerValue("MovementRangeOfUnit", "Movement range", TriggerCateogy.Tile, "movement range of ({0})")]
	public class MovementRangeOfUnitValue : TriggerValue<TileModelCollection>
	{
		[Inject]
		public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }

		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override TileModelCollection GetValue()
		{
			UnitModel rangeUnit = unit;
			UnitRange range = unitRangeGenerator.GetRangePaths(rangeUnit, rangeUnit.currentTile, 0);
			return range.walkableTiles;
		}
	}
}
