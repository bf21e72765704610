using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the create-user-name view has been presented (UserNameViewPresetnedSignal).
	/// </summary>
	[TriggerEvent("OnUsernamePresented", "On username presented", TriggerCateogy.UI, "Fires when the user name view has been presented.",
		"When the user name view is presented.", typeof(UserNameViewPresetnedSignal))]
	public class OnUsernamePresentedEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return true;
		}
	}
}
