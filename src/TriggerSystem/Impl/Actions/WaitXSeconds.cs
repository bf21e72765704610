using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger for the given number of seconds of game time.
	/// </summary>
	[TriggerAction("WaitXSeconds", "Wait X seconds", "General", "Waits for a number of seconds.", "Wait ({0}) seconds.")]
	public class WaitXSeconds : TriggerAction
	{
		[TriggerParam(0, "Seconds")]
		private float seconds
		{
			get { return GetParamValue<float>(0); }
		}

		public override IEnumerator Execute()
		{
			yield return new WaitForSeconds(seconds);
		}
	}
}
