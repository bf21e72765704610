using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player's first HQ building, or null when the player has none.
	/// </summary>
	[TriggerValue("GetHQ", "Player HQ", TriggerCateogy.Building, "HQ of ({0})")]
	public class GetHQValue : TriggerValue<BuildingModel>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override BuildingModel GetValue()
		{
			List<BuildingModel> hqs = player.GetHqs();
			return hqs.Count > 0 ? hqs[0] : null;
		}
	}
}
