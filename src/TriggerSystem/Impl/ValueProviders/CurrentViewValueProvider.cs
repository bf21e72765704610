using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The name of the view on top of the UI navigation stack, or null when nothing is shown.
	/// </summary>
	[TriggerValue("CurrentView", "Current view", TriggerCateogy.UI, "current view")]
	public class CurrentViewValueProvider : TriggerValue<string>
	{
		[Inject]
		public INavigationService navigationService { get; set; }

		public override string GetValue()
		{
			UIViewControllerMetaData topView = navigationService.GetTopViewMeta();
			return topView == null ? null : topView.name;
		}
	}
}
