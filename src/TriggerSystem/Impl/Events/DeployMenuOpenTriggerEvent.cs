using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the deploy menu of a factory building is shown (ShowFactoryActionsSignal, dispatched
	/// by the deploy menu manager with the units that can be deployed).
	/// </summary>
	[TriggerEvent("DeployMenuOpen", "Deploy menu open", TriggerCateogy.UI, "Fires when a building's deploy menu opens.",
		"When the deploy menu opens.", typeof(ShowFactoryActionsSignal))]
	public class DeployMenuOpenTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return true;
		}
	}
}
