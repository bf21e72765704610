/*
 * Stops a clickable object from being pressed again for a while. Each click turns off its
 * BoxCollider and marks it disabled, and a TurboButtonStates, if one is present, is shown as
 * transparent. A coroutine then restores all of this after disableDuration seconds.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	[RequireComponent(typeof(BoxCollider))]
	[RequireComponent(typeof(InputDetectable))]
	public class ButtonSpamPrevention : MonoBehaviour
	{
		public float disableDuration = 3f;
		
		public bool useButtonStatesIfFound = true;
		
		private bool isTemporarilyDisabled;

		public void OnEnable()
		{
			// Coroutines stop when the component is disabled, so a cooldown cut short would leave
			// the button off; re-enabling clears that state here.
			if (isTemporarilyDisabled)
			{
				SetDisabledState(false);
			}
			InputDetectable input = GetComponent<InputDetectable>();
			input.inputClickSignal.AddListener(OnClicked);
		}

		public void OnDisable()
		{
			InputDetectable input = GetComponent<InputDetectable>();
			input.inputClickSignal.RemoveListener(OnClicked);
		}

		public bool IsDisabled()
		{
			return isTemporarilyDisabled;
		}

		public void TriggerDisabled()
		{
			// Passing null works because OnClicked never reads its argument.
			OnClicked(null);
		}

		public void DisableIndefinitely()
		{
			// No reactivation coroutine is started here, so the button stays off until OnEnable or
			// an already running cooldown calls SetDisabledState(false).
			SetDisabledState(true);
		}

		void SetDisabledState(bool disabled)
		{
			BoxCollider collider = GetComponent<BoxCollider>();
			TurboButtonStates buttonStates = GetComponent<TurboButtonStates>();
			
			if (disabled)
			{
				collider.enabled = false;
				isTemporarilyDisabled = true;
				if (buttonStates != null)
				{
					buttonStates.SetState(TurboButtonStates.ButtonState.Transparent);
				}
			}
			else
			{
				collider.enabled = true;
				isTemporarilyDisabled = false;
				if (buttonStates != null)
				{
					buttonStates.SetState(TurboButtonStates.ButtonState.Normal);
				}
			}
		}
		
		
		void OnClicked(InputDetectable input)
		{
			BoxCollider collider = GetComponent<BoxCollider>();
			
			// While the collider is off, further clicks are ignored and no extra coroutines are
			// started.
			if (collider.enabled)
			{
				SetDisabledState(true);
				StartCoroutine(WaitThenReactivate());
			}
		}

		IEnumerator WaitThenReactivate()
		{
			yield return new WaitForSeconds(disableDuration);
			SetDisabledState(false);
		}
	}

}
