/*
 * Holds the parts of a locked button and shows or hides its tooltip through an Animator bool. The
 * bool is reset to hidden whenever the object is enabled and flipped by ToggleTooltip.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class LockedButtonView : View {

        public Animator unlockAnimator;
        public Animator tooltipAnimator;
        public UIWidget lockWidget;
        public UIWidget tooltipWidget;

        public LocalizedLabel tooltipLabel;
        public LocalizedLabel tooltipLevelLabel;

        public InputDetectable input;


		protected void OnEnable () {
            tooltipAnimator.SetBool("isTooltipActive", false);
		}

        public void ToggleTooltip()
        {
            var tooltipToggle = !tooltipAnimator.GetBool("isTooltipActive");
            tooltipAnimator.SetBool("isTooltipActive", tooltipToggle);
            // Re-enables the Animator so the new bool value takes effect even if the animator had
            // been turned off.
            tooltipAnimator.enabled = true;
        }

        public void SetTooltipText(string level)
        {
            tooltipLabel.SetLabel("Unlock at level");
            tooltipLevelLabel.localizedText = level;
        }
	}
}
