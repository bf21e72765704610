using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The building a building unit stands for: the terrain of its tile, or null when the unit is
	/// not a building.
	/// </summary>
	[TriggerValue("GetBuildingFromUnitBuilding", "Building of unit building", TriggerCateogy.Building, "building of ({0})")]
	public class GetBuildingFromUnitBuildingValueProvider : TriggerValue<BuildingModel>
	{
		[TriggerParam(0, "Building unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override BuildingModel GetValue()
		{
			if (unit == null || unit.currentTile == null)
			{
				return null;
			}

			return unit.currentTile.terrain as BuildingModel;
		}
	}
}
