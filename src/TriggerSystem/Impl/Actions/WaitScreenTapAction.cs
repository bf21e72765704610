using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the next tap anywhere on the screen, as NGUI reports clicks. The
	/// game's own click handler keeps running beside this one.
	/// </summary>
	[TriggerAction("WaitScreenTap", "Wait for screen tap", "UI", "Waits until the screen is tapped.", "Wait until the screen is tapped.")]
	public class WaitScreenTapAction : TriggerAction
	{
		private bool waitingForTap;

		public override IEnumerator Execute()
		{
			waitingForTap = true;

			UICamera.onClick += OnScreenTapped;
			while (waitingForTap)
			{
				yield return null;
			}
			UICamera.onClick -= OnScreenTapped;
		}

		private void OnScreenTapped(GameObject go)
		{
			waitingForTap = false;
		}
	}
}
