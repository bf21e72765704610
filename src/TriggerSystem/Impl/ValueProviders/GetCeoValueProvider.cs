using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player's CEO unit (a chief unit), or null while none is deployed.
	/// </summary>
	[TriggerValue("GetCeo", "CEO of player", TriggerCateogy.Unit, "CEO of ({0})")]
	public class GetCeoValueProvider : TriggerValue<UnitModel>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override UnitModel GetValue()
		{
			return player.GetAliveUnits().Find(unit => unit.isChief);
		}
	}
}
