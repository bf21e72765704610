using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// How many living units of the given type the player has.
	/// </summary>
	[TriggerValue("GetNumberOfUnitsOfType", "Number of units of type", TriggerCateogy.Unit, "number of ({1}) units of ({0})")]
	public class GetNumberOfUnitsOfTypeValueProvider : TriggerValue<int>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		[TriggerParam(1, "Unit type")]
		private string unitType
		{
			get { return GetParamValue<string>(1); }
		}

		public override int GetValue()
		{
			return player.GetAllUnitsWithId(unitType).Count;
		}
	}
}
