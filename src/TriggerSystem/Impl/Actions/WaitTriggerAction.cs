using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the condition holds, reading it again every frame; a condition that
	/// holds at once lets the trigger go on in the same frame.
	/// </summary>
	[TriggerAction("Wait", "Wait until", "General", "Waits until a condition is true.", "Wait until ({0}).")]
	public class WaitTriggerAction : TriggerAction
	{
		[TriggerParam(0, "Condition")]
		private bool condition
		{
			get { return GetParamValue<bool>(0); }
		}

		public override IEnumerator Execute()
		{
			while (!condition)
			{
				yield return null;
			}
		}
	}
}
