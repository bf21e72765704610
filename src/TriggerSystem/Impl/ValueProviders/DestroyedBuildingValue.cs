using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The building whose destruction fired the trigger, stored in DESTROYED_BUILDING.
	/// </summary>
	[TriggerValue("DestroyedBuilding", "Destroyed building", TriggerCateogy.Building, "destroyed building")]
	public class DestroyedBuildingValue : TriggerValue<BuildingModel>
	{
		[TriggerDataBank("Destroyed building (Databank)", "DESTROYED_BUILDING", false)]
		private BuildingModel bankValue
		{
			get { return dataBank.GetValue<BuildingModel>("DESTROYED_BUILDING"); }
		}

		public override BuildingModel GetValue()
		{
			return bankValue;
		}
	}
}
