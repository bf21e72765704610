using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The world position of the UI element registered under the trigger id; zero with an error
	/// when no element has the id.
	/// </summary>
	[TriggerValue("GetUIPosition", "UI position", TriggerCateogy.UI, "position of UI ({0})")]
	public class GetUIPositionValueProvider : TriggerValue<Vector3>
	{
		[Inject]
		public ITriggerIDService triggerIdService { get; set; }

		[TriggerParam(0, "UI ID")]
		private string uiId
		{
			get { return GetParamValue<string>(0); }
		}

		public override Vector3 GetValue()
		{
			GameObject widget = triggerIdService.GetWidgetByID(uiId);
			if (widget == null)
			{
				Logger.Error(string.Format("Could not find Widget with ID '{0}'.", uiId));
				return Vector3.zero;
			}

			return widget.transform.position;
		}
	}
}
