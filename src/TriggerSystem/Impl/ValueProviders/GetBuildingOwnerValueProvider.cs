using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player owning the building; null for a neutral building.
	/// </summary>
	[TriggerValue("GetBuildingOwner", "Building owner", TriggerCateogy.Building, "owner of ({0})")]
	public class GetBuildingOwnerValueProvider : TriggerValue<PlayerStateModel>
	{
		[TriggerParam(0, "Building")]
		private BuildingModel building
		{
			get { return GetParamValue<BuildingModel>(0); }
		}

		public override PlayerStateModel GetValue()
		{
			return building.owner;
		}
	}
}
