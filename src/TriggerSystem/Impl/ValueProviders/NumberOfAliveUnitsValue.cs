using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// How many living units the player has.
	/// </summary>
	[TriggerValue("NumberOfAliveUnits", "Number of alive units", TriggerCateogy.Unit, "number of units of ({0})")]
	public class NumberOfAliveUnitsValue : TriggerValue<int>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override int GetValue()
		{
			// The counting is left to the player model, unlike NumberOfBuildings, which counts a
			// list directly.
			return player.GetNumberOfAliveUnits();
		}
	}
}
