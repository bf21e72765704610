using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the player's next deploy is the dravavik deploy: the player holds an HQ but has not
	/// chosen a CEO yet, the case in which match selection opens the HQ on its own.
	/// </summary>
	[TriggerValue("IsDravavikDeploy", "Is dravavik deploy", TriggerCateogy.Player, "whether ({0}) deploys its dravavik")]
	public class IsDravavikDeployValueProvider : TriggerValue<bool>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override bool GetValue()
		{
			return player.buildings.Exists(building => building.id == BuildingId.HQ) && player.selectedCeoUnitID == null;
		}
	}
}
