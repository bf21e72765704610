using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the navigation controller reports that the view of the view id parameter has finished
	/// presenting (UINavigationPresentableStateChangeSignal with PresentState.Presented); hiding and
	/// other views pass.
	/// </summary>
	[TriggerEvent("ViewPresented", "View presented", TriggerCateogy.UI, "Fires when a view has been presented.",
		"When ({0}) is presented.", typeof(UINavigationPresentableStateChangeSignal))]
	public class ViewPresentedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "View ID")]
		ViewId viewId { get { return GetParamValue<ViewId>(0); } }

		protected override bool OnSignal(object[] signalValues)
		{
			PresentState state = (PresentState)signalValues[0];
			BasePresentableView presentable = (BasePresentableView)signalValues[1];
			if (state != PresentState.Presented || presentable == null)
			{
				return false;
			}

			UIViewControllerMetaData meta = UINavigationController.ViewByViewId(viewId);
			return meta != null && meta.presentable == presentable;
		}
	}
}
