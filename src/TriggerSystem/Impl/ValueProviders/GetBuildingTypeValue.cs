using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The building type id, for example "hq" or "factory".
	/// </summary>
	[TriggerValue("GetBuildingType", "Building type", TriggerCateogy.Building, "type of ({0})")]
	public class GetBuildingTypeValue : TriggerValue<string>
	{
		[TriggerParam(0, "Building")]
		private BuildingModel building
		{
			get { return GetParamValue<BuildingModel>(0); }
		}

		public override string GetValue()
		{
			return building.id;
		}
	}
}
