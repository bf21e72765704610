using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the UI element with the ID is clicked. When exclusive, every other
	/// element ignores input meanwhile.
	/// </summary>
	[TriggerAction("WaitUntilIDClicked", "Wait until UI clicked", "UI", "Waits until the UI element with the given ID is clicked.", "Wait until the UI element with ID ({0}) is clicked. Block other input: ({1}).")]
	public class WaitUntilIDClicked : BaseWaitUntilIDClicked
	{
		[TriggerParam(0, "UI ID")]
		private string uiId
		{
			get { return GetParamValue<string>(0); }
		}

		[TriggerParam(1, "Exclusive")]
		private bool isExclusive
		{
			get { return GetParamValue<bool>(1); }
		}

		protected override bool exclusive
		{
			get { return isExclusive; }
		}

		protected override bool IsCorrectID(string id)
		{
			return id != null && id == uiId;
		}
	}
}
