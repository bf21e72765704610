using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The objective bonus points the player has gathered so far.
	/// </summary>
	[TriggerValue("HTOPoints", "Objective points", TriggerCateogy.Player, "objective points of ({0})")]
	public class HTOPointsValue : TriggerValue<int>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override int GetValue()
		{
			return player.objectivesBonusPoints;
		}
	}
}
