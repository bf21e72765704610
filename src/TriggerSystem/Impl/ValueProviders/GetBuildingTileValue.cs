using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The tile the building stands on.
	/// </summary>
	[TriggerValue("GetBuildingTile", "Building tile", TriggerCateogy.Building, "tile of ({0})")]
	public class GetBuildingTileValue : TriggerValue<TileModel>
	{
		/// <summary>
		/// Slot 0 here must match the index passed to GetParamValue below; both name the building.
		/// </summary>
		[TriggerParam(0, "Building")]
		private BuildingModel building
		{
			get { return GetParamValue<BuildingModel>(0); }
		}

		public override TileModel GetValue()
		{
			return building.currentTile;
		}
	}
}
