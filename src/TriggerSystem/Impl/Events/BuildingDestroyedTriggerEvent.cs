using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when a building's view has played its destruction (BuildingDestroyedSignal). An optional
	/// building parameter limits it to that building. The building is kept in the data bank as
	/// DESTROYED_BUILDING.
	/// </summary>
	[TriggerEvent("BuildingDestroyed", "Building destroyed", TriggerCateogy.Building, "Fires when a building is destroyed.",
		"When ({0}) is destroyed.", typeof(BuildingDestroyedSignal))]
	public class BuildingDestroyedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Building (optional)")]
		BuildingModel building { get { return GetParamValue<BuildingModel>(0); } }

		[TriggerDataBank("The destroyed building.", "DESTROYED_BUILDING")]
		BuildingModel destroyedBuilding { set { SetRoundValue("DESTROYED_BUILDING", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			BuildingModel dispatchedBuilding = (BuildingModel)signalValues[0];
			if (HasParam(0) && building != dispatchedBuilding)
			{
				return false;
			}

			destroyedBuilding = dispatchedBuilding;
			return true;
		}
	}
}
