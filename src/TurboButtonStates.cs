
/*
 * Drives a button's look and hit area. A press shrinks the container to 90% and release restores
 * it. A click can put the button into a Waiting state, and SetState maps each ButtonState to
 * changes in alpha, tween, lock overlay, collider and waiting indicator. OnEnable and OnDisable
 * add and remove the same three input listeners. The lock overlay, waiting indicator, excited
 * tween and overlay are created on first use and kept for later calls.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using System;

using UnityEngine;
using Context = strange.extensions.context.api.IContext;

namespace RalveZa
{
    [RequireComponent(typeof(InputDetectable))]
    public class TurboButtonStates : View
	{
		public enum ButtonState
		{
			Transparent,
			Normal,
			Excited,
			Hover,
			Locked,
			Unlocked,
			Waiting
		}

		public GameObject buttonContainer;
		/// <summary>
		/// Seconds the button stays in Waiting after a click when disableWhenPressed is set. With 0
		/// it stays waiting with its collider off until another state is set.
		/// </summary>
		public float disableDuration = 0.5f;
		public GameObject excitedOverlay;
		public GameObject lockedOverlayPrefab;
		public GameObject lockedOverlayAnchor;
		public TweenScale excitedPulse;
		public bool disableWhenPressed;
		
		/// <summary>
		/// Not serialized, so it is set from code. It becomes the lock overlay's tooltip text on
		/// every Locked state.
		/// </summary>
		[NonSerialized]
		public String unlockLevel;

		private LockedButtonView lockView;
		private GameObject waitingIndicator;
		private bool isWaiting;


		protected void OnEnable()
		{
			// Clears any press scale left from before the object was disabled. A button left in
			// Waiting comes back as Normal.
			this.buttonContainer.transform.localScale = Vector3.one;
			this.CreateTriggerIdIfNeeded();
			if (this.isWaiting)
			{
				this.SetState(ButtonState.Normal);
			}
			InputDetectable component = base.GetComponent<InputDetectable>();
			component.inputDownSignal.AddListener(OnDown);
			component.inputReleaseSignal.AddListener(OnRelease);
			component.inputClickSignal.AddListener(OnClicked);
		}

		protected void OnDisable()
		{
			InputDetectable component = base.GetComponent<InputDetectable>();
			component.inputDownSignal.RemoveListener(OnDown);
			component.inputReleaseSignal.RemoveListener(OnRelease);
			component.inputClickSignal.RemoveListener(OnClicked);
		}

		private void CreateTriggerIdIfNeeded()
		{
			TriggerIDComponent component = base.GetComponent<TriggerIDComponent>();
			if (component == null)
			{
				// The TriggerIDComponent, named after this object, is added one frame later by the
				// coroutine rather than during OnEnable.
				base.StartCoroutine(WaitThenAddId());
			}
		}

		private IEnumerator WaitThenAddId()
		{
			yield return null;
			TriggerIDComponent newId = base.gameObject.AddComponent<TriggerIDComponent>();
			newId.Init(base.gameObject.name, base.gameObject, false);
			yield break;
		}


		private void OnDown(InputDetectable input)
		{
			// A press shrinks x and y to 0.9 over 0.03, and release returns to full size over
			// 0.04.
			this.buttonContainer.transform.scaleTo(0.03f, new Vector3(0.9f, 0.9f, 1f), false);
		}

		private void OnRelease(InputDetectable input)
		{
			this.buttonContainer.transform.scaleTo(0.04f, Vector3.one, false);
		}

		private void OnClicked(InputDetectable input)
		{
			if (this.disableWhenPressed)
			{
				if (this.disableDuration == 0f)
				{
					this.SetState(ButtonState.Waiting);
					this.SetCollisionEnabled(false);
				}
				else
				{
					base.StartCoroutine(this.DisableTemporarily(this.disableDuration));
				}
			}
		}

		private void SetCollisionEnabled(bool enabled)
		{
			BoxCollider component = base.GetComponent<BoxCollider>();
			if (component != null)
			{
				component.enabled = enabled;
			}
		}

		private IEnumerator DisableTemporarily(float duration)
		{
			this.SetState(ButtonState.Waiting);
			this.SetCollisionEnabled(false);
            yield return new WaitForSeconds(duration);
            this.SetState(ButtonState.Normal);
			this.SetCollisionEnabled(true);
			yield break;
		}
        
        public void SetState(ButtonState state)
		{
            // Graphics change only while the object is active in the hierarchy, since
            // SetStateGraphics may start a coroutine, which Unity refuses on an inactive object.
            // Calls made while inactive are dropped, not queued.
            if (gameObject.activeInHierarchy)
            {
                this.SetStateGraphics(state);
            }
		}

		public void SetStateGraphics(ButtonState state)
		{
			UIWidget component = this.buttonContainer.GetComponent<UIWidget>();
			// Alpha ends up 0.5 for Transparent, 0.6 for Waiting and 1 for every other state,
			// because the Waiting block further down overrides the value set here.
			if (state == ButtonState.Transparent)
			{
				component.alpha = 0.5f;
				if (this.excitedPulse != null)
				{
					this.excitedPulse.enabled = false;
				}
			}
			else
			{
				component.alpha = 1f;
			}
			if (state == ButtonState.Normal && this.excitedPulse != null)
			{
				this.excitedPulse.style = UITweener.Style.Once;
				this.excitedPulse.enabled = true;
			}
			// Unlocked acts only when a lock overlay exists: it plays the unlock animation, hides
			// the tooltip and swaps input back to the button's own collider. Without an overlay,
			// Unlocked falls through to the last branch like any plain state.
			if (state == ButtonState.Unlocked && this.lockView != null)
			{
				if (this.lockView.unlockAnimator != null)
				{
					this.lockView.unlockAnimator.enabled = true;
				}
				if (this.lockView.tooltipWidget != null)
				{
					this.lockView.tooltipWidget.gameObject.SetActive(false);
				}
				Collider component2 = base.GetComponent<Collider>();
				if (component2 != null)
				{
					component2.enabled = true;
				}
				Collider component3 = this.lockView.GetComponent<Collider>();
				if (component3 != null)
				{
					component3.enabled = false;
				}
			}
			else if (state == ButtonState.Locked)
			{
				if (this.lockedOverlayAnchor != null && this.lockedOverlayPrefab != null)
				{
					this.lockedOverlayAnchor.gameObject.SetActive(true);
					// The overlay is built once, sized to the anchor widget, and reused by later
					// Locked calls.
					if (this.lockView == null)
					{
						UIWidget component4 = this.lockedOverlayAnchor.GetComponent<UIWidget>();
						GameObject gameObject = this.lockedOverlayAnchor.AddChild(this.lockedOverlayPrefab);
						this.lockView = gameObject.GetComponent<LockedButtonView>();
						this.lockView.lockWidget.SetDimensions(component4.width, component4.height);
						this.lockView.SetTooltipText(this.unlockLevel);
					}
				}
				// The lock overlay exists here only when built above or left from an earlier
				// Locked call; a button with no overlay configured is locked without one.
				if (lockView != null)
				{
					lockView.SetTooltipText(unlockLevel);
				}
                // While locked, the button's own collider is off and the overlay's collider is on,
                // so taps reach the overlay instead.
                Collider component5 = base.GetComponent<Collider>();
				if (component5 != null)
				{
					component5.enabled = false;
				}
				Collider component6 = this.lockView != null ? this.lockView.GetComponent<Collider>() : null;
				if (component6 != null)
				{
					component6.enabled = true;
				}
			}
			else
			{
				Collider component7 = base.GetComponent<Collider>();
				if (component7 != null)
				{
					// A ButtonSpamPrevention that reports itself disabled keeps the collider off.
					// Without that component, the collider is turned back on here.
					ButtonSpamPrevention component8 = base.GetComponent<ButtonSpamPrevention>();
					if (component8 != null)
					{
						if (!component8.IsDisabled())
						{
							component7.enabled = true;
						}
					}
					else
					{
						component7.enabled = true;
					}
				}
				if (this.lockedOverlayAnchor != null)
				{
					this.lockedOverlayAnchor.gameObject.SetActive(false);
				}
			}
			if (state == ButtonState.Waiting)
			{
				if (this.waitingIndicator == null)
				{
					GameObject original = Resources.Load("Prefabs/UI/WaitingIndicator") as GameObject;
					this.waitingIndicator = base.gameObject.AddChild(original);
				}
				this.waitingIndicator.SetActive(true);
				component.alpha = 0.6f;
				this.isWaiting = true;
			}
			else
			{
				if (this.waitingIndicator != null)
				{
					this.waitingIndicator.SetActive(false);
				}
				this.isWaiting = false;
				if (state != ButtonState.Transparent)
				{
					component.alpha = 1f;
				}
			}
			if (state == ButtonState.Excited)
			{
				bool flag = this.CreateExcitedStateIfNeeded();
				if (flag)
				{
					// Started by name so that the StopCoroutine by name in the other branch can
					// end it. Every non-Excited state stops the blink and hides the overlay.
					base.StartCoroutine("ExcitedPulse");
					this.excitedPulse.style = UITweener.Style.Loop;
					this.excitedPulse.enabled = true;
				}
			}
			else
			{
				base.StopCoroutine("ExcitedPulse");
				if (this.excitedOverlay != null)
				{
					this.excitedOverlay.SetActive(false);
				}
			}
		}

		private IEnumerator ExcitedPulse()
		{
			// The blink cycle lasts 1.25 s, with the overlay hidden for 0.75 s and shown for 0.5
			// s, and it repeats until stopped.
			for (;;)
			{
				this.excitedOverlay.SetActive(false);
				yield return new WaitForSeconds(0.75f);
				this.excitedOverlay.SetActive(true);
				yield return new WaitForSeconds(0.5f);
			}
        }

		private bool CreateExcitedStateIfNeeded()
		{
			// Returns false only when no pulse tween exists and the container has no UIWidget to
			// build one on. A missing overlay is replaced by an empty child object.
			if (this.excitedPulse == null)
			{
				UIWidget component = this.buttonContainer.GetComponent<UIWidget>();
				if (component != null)
				{
					this.excitedPulse = TweenScale.Begin(this.buttonContainer, 0.3f, new Vector3(1.1f, 1.1f, 1.1f));
					this.excitedPulse.style = UITweener.Style.PingPong;
					this.excitedPulse.method = UITweener.Method.EaseInOut;
					this.excitedPulse.PlayForward();
				}
				else
				{
					return false;
				}
			}
			if (this.excitedOverlay == null)
			{
				GameObject original = new GameObject();
				this.excitedOverlay = this.buttonContainer.AddChild(original);
			}
			return true;
		}
	}
}
