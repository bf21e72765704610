using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// How many tiles the player has painted; 0 before any are added.
	/// </summary>
	[TriggerValue("GetNumberOfPaintedTiles", "Number of painted tiles", TriggerCateogy.Player, "number of tiles painted by ({0})")]
	public class GetNumberOfPaintedTilesTriggerValue : TriggerValue<int>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override int GetValue()
		{
			return player.paintedTiles == null ? 0 : player.paintedTiles.Count;
		}
	}
}
