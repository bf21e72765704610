/*
 * Tab bar entry that shows a sprite and a localized title, reports clicks and tints itself when
 * selected. Awake caches the sprite, button and label and records the button's default color. Init
 * and OnEnable apply spriteName and titleString again, because the components may not be ready at
 * Awake. A click only invokes tabSelected. The highlight changes only when the owner sets the
 * selected property.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;


namespace RalveZa
{
	public class TabBarItemView : View
	{
		

		public TabBarItemTransitionType transitionType;
		public ViewId activatedViewId;
		
		public string titleString = "Menu";
		public string spriteName = "blackoutline";
		private UISprite selectedSprite;
		private UIButtonColor selectedButton;

		private LocalizedLabel titleLabel;

		/// <summary>
		/// Invoked by OnClick with this item as the argument; while it is null, clicks do nothing.
		/// </summary>
		public Action<TabBarItemView> tabSelected;
		private bool isSelected = false;

		private UIButtonFocused focusButton;

		internal void Init()
		{
			// Rebuilds the position from x and y only, so the z component becomes 0.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y);
			
			if (selectedSprite == null)
			{
				selectedSprite = GetComponent<UISprite>();
			}
			
			selectedSprite.spriteName = spriteName;

			if(titleLabel == null)
			{
				// Falls back to searching child objects when the label was not found earlier.
				titleLabel = GetComponentInChildren<LocalizedLabel>();
			}

			if(titleLabel != null && titleLabel.enabled && titleString != null)
			{
				titleLabel.SetLabel(titleString);
			}
			
			if(focusButton == null)
			{
				focusButton = GetComponent<UIButtonFocused>();
			}
		}

		protected override void Awake ()
		{
			base.Awake ();
			

			selectedSprite = GetComponent<UISprite>();
			selectedSprite.spriteName = spriteName;
			selectedButton = GetComponent<UIButtonColor>();
			titleLabel = GetComponent<LocalizedLabel>();
			
			if(selectedButton != null)
			{
				// This color is what the selected setter restores on deselect, so it must be
				// captured before any selection changes defaultColor.
				originalColor = selectedButton.defaultColor;
			}
		}
		
		protected void OnEnable()
		{
			// Sometimes the tabs are not set up correctly on awake, so we need to reset them here.
			if(titleString != null && titleLabel != null)
			{
				titleLabel.SetLabel(titleString);
			}

			if(spriteName != null && selectedSprite != null)
			{
				selectedSprite.spriteName = spriteName;
			}
		}

		void OnClick()
		{
			if(tabSelected != null)
			{
				tabSelected(this);
			}
		}
		
		Color originalColor;
		
		public bool selected
		{
			get
			{
				return isSelected;
			}
			set
			{
				// Returns early so that setting the same value again does not restart the tween or
				// toggle the focus sprite.
				if(isSelected == value) return;

				isSelected = value;
				
				if(selectedSprite != null && selectedButton != null)
				{
					// Selecting uses the button's pressed color; deselecting goes back to the
					// color saved in Awake.
					Color toColor = isSelected ? selectedButton.pressed : originalColor;

					if(transitionType == TabBarItemTransitionType.TransitionTypeInstant)
					{
						selectedButton.defaultColor = toColor;
						selectedSprite.color = toColor;
					}
					else
					{
						selectedButton.defaultColor = toColor;
						selectedSprite.color = toColor;
					}

					// Tweens the button's tweenTarget to the same color over the button's own
					// duration.
					TweenColor.Begin(selectedButton.tweenTarget, selectedButton.duration, toColor);
				}

				if(focusButton)
				{
					// Uses the UIButtonFocused found in Init, so the focus sprite follows
					// selection only after Init has run.
					focusButton.focusedSprite.gameObject.SetActive(isSelected);
				}
			}
		}
	}
}
