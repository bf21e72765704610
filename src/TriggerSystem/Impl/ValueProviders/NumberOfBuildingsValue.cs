using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// How many buildings the player owns.
	/// </summary>
	[TriggerValue("NumberOfBuildings", "Number of buildings", TriggerCateogy.Building, "number of buildings of ({0})")]
	public class NumberOfBuildingsValue : TriggerValue<int>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override int GetValue()
		{
			// Every entry in buildings counts, with no filtering here; a player with none gives 0.
			return player.buildings.Count;
		}
	}
}
