/*
 * Keeps at most one UIButtonFocused focused within a group. Start collects child buttons when the
 * list is empty and points each one at this container. A button that gains focus calls
 * NotifyFocusGained, which unfocuses the others. ClearFocus unfocuses them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class UIFocusContainer : MonoBehaviour
	{
		public List<UIButtonFocused> focusButtons = new List<UIButtonFocused>();
		
		public void Start()
		{
			// A list filled in the inspector is kept as it is; child buttons are collected only
			// when it is null or empty.
			if (focusButtons == null || focusButtons.Count == 0)
			{
				focusButtons = new List<UIButtonFocused>(GetComponentsInChildren<UIButtonFocused>());
			}

			foreach (var button in focusButtons)
			{
				button.parentFocus = this;
			}
		}

		public void NotifyFocusGained(UIButtonFocused focusedButton)
		{
			foreach (var button in this.focusButtons)
			{
				if (button != focusedButton)
				{
					button.OnFocus(false);
				}
			}
		}

		public void ClearFocus()
		{
			foreach (var button in this.focusButtons)
			{
				button.OnFocus(false);
			}
		}
	}
}
