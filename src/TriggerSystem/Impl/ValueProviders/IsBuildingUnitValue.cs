using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the unit stands for a building.
	/// </summary>
	[TriggerValue("IsBuildingUnit", "Is building unit", TriggerCateogy.Unit, "whether ({0}) is a building")]
	public class IsBuildingUnitValue : TriggerValue<bool>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override bool GetValue()
		{
			// Only the flag on the unit is read; the player's buildings list counted by
			// NumberOfBuildings plays no part.
			return unit.isBuilding;
		}
	}
}
