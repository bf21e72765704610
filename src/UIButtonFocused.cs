/*
 * Scale and alpha feedback for a button that can also hold a persistent focus. Start records the
 * base scale of tweenTarget. Press, hover and select events tween scale relative to that base.
 * OnFocus toggles the focused state, the focus sprite and alpha. A parent UIFocusContainer, when
 * set, is told about gained focus so it can unfocus the other buttons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Attaching this script to a widget makes it respond to various mouse events,
	/// making it pressed, hovered over, or focused. It also plays tween animations
	/// to match.
	/// </summary>
	public class UIButtonFocused : MonoBehaviour
	{
		public UIFocusContainer parentFocus;
		public UISprite      focusedSprite;
		public Transform     tweenTarget;
		
		protected bool isFocused = false;
			
		/// <summary>
		/// Base scale from Start. Every tween multiplies against it, so it must be captured before
		/// the first event.
		/// </summary>
		private Vector3 mScale;
		protected bool mStarted = false;
		public Vector3 hover   = new Vector3(0.93f, 0.93f, 0.93f);
		public Vector3 pressed = new Vector3(0.93f, 0.93f, 0.93f);
		public Vector3 focused = new Vector3(1.01f, 1.01f, 1.01f);
		
		public float duration = 0.1f;

		public List<EventDelegate> onFocus = new List<EventDelegate>();
		public bool changeAlpha;
		
		void Start ()
		{
			// Guarded so that OnPress and OnHover can call Start early without capturing the scale
			// twice.
			if (!mStarted)
			{
				mStarted = true;
				if (tweenTarget == null) tweenTarget = transform;
				mScale = tweenTarget.localScale;
			}
		}

		void OnEnable ()
		{
			if (mStarted) OnHover(UICamera.IsHighlighted(gameObject));
		}

		void OnDisable ()
		{
			if (mStarted && tweenTarget != null)
			{
				TweenScale ts = tweenTarget.GetComponent<TweenScale>();
				
				if (ts != null)
				{
					// Snaps any running scale tween back to the base scale so a disabled button
					// does not stay shrunk.
					ts.value = mScale;
					ts.enabled = false;
				}
			}
		}

		/// <summary>
		/// Handle the user pressing the object.
		/// </summary>

		void OnPress (bool isPressed)
		{
			if (enabled)
			{
				if (!mStarted) Start();
	            // Any press, including release, gives this button focus.
	            OnFocus(true);

				// A pressed button scales by pressed; a released one scales by hover if
				// highlighted, otherwise by focused. With a base of 2, pressing gives 1.86 and a
				// non-highlighted release gives 2.02.
				TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : 
					UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : Vector3.Scale(mScale, focused)).method = UITweener.Method.EaseInOut;
				if(changeAlpha)
					TweenAlpha.Begin(tweenTarget.gameObject, duration, (isPressed || isFocused) ? 1f : 0.5f ).method = UITweener.Method.EaseInOut;
			}
		}

		/// <summary>
		/// Handle the user hovering the mouse over the object.
		/// </summary>

		void OnHover (bool isOver)
		{
			if (enabled)
			{
				if (!mStarted) Start();
				TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;

				if(changeAlpha)
					TweenAlpha.Begin(tweenTarget.gameObject, duration, (isOver || isFocused) ? 1f : 0.5f ).method = UITweener.Method.EaseInOut;
			}
		}

		void OnSelect (bool isSelected)
		{
			// Deselection always removes the hover scale. Selection applies it only under the
			// controller scheme.
			if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
				OnHover(isSelected);
		}

		public void OnFocus(bool isFocused)
		{
			// Ignores repeated calls with the same value, which also stops the container's unfocus
			// loop from re-tweening buttons that are already unfocused.
			if (this.isFocused == isFocused) return;
			
			this.isFocused = isFocused;

			if (!isFocused)
			{
				TweenScale.Begin(tweenTarget.gameObject, duration, mScale).method = UITweener.Method.EaseInOut;
			}
			else if (parentFocus != null)
			{
				// The other buttons are unfocused before the onFocus delegates run. The delegates
				// run only when a parent container is set.
				parentFocus.NotifyFocusGained(this);
				EventDelegate.Execute(onFocus);
			}

			if(changeAlpha)
				TweenAlpha.Begin(tweenTarget.gameObject, duration, isFocused ? 1f: 0.5f ).method = UITweener.Method.EaseInOut;

			if(focusedSprite != null)
			{
				focusedSprite.gameObject.SetActive(isFocused);
			}
		}
	}
}
