/*
 * Credits counter. Init locates the tally component and writes the starting amount. TallyCredits
 * plays a colored particle burst and a scale tween, counts the label to the new value, and
 * afterwards records the new value. SetFunds writes text without animation and leaves the recorded
 * amount unchanged.
 */
namespace RalveZa
{
    using UnityEngine;
    using System.Collections;
    using strange.extensions.mediation.impl;
    
    public class PlayerFundsView : View
    {
        public LocalizedLabel creditsLabel;
        public TweenScale changeTween;
        public ParticleSystem changeParticleSystem;
        public Color increaseColor;
        public Color decreaseColor;
        private int currentCreditsAmount;
        private TallyAnimationOnTextComponent tallyComponent;

        public void Init(int initialCredits)
        {
            this.tallyComponent = this.creditsLabel.GetComponent<TallyAnimationOnTextComponent>();
            // Without the tally component the view disables itself, and every TallyCredits call
            // then ends at once.
            if(this.tallyComponent == null)
            {
                Logger.Error("Could not find required component TallyAnimationOnTextComponent.", this.gameObject);
                this.enabled = false;
                return;
            }
            
            this.creditsLabel.localizedText = this.tallyComponent.GetFormattedText(initialCredits);
            this.currentCreditsAmount = initialCredits;
        }

        void RunAnimatedEffects(int newAmount)
        {
            // An unchanged amount plays no effects.
            if(newAmount == this.currentCreditsAmount)
                return;

            this.changeParticleSystem.Stop();
            // The color follows the sign of the change: 100 to 150 uses increaseColor, and 150 to
            // 100 uses decreaseColor.
            this.changeParticleSystem.startColor = ((newAmount - this.currentCreditsAmount) > 0) ? this.increaseColor : this.decreaseColor;
            this.changeParticleSystem.Play();
            // Reset before play, so the scale effect restarts from the beginning even if it is
            // already running.
            this.changeTween.enabled = true;
            this.changeTween.ResetToBeginning();
            this.changeTween.PlayForward();
        }

        public IEnumerator TallyCredits(int newAmount)
        {
            if(this.enabled == false)
                yield break;

            RunAnimatedEffects(newAmount);
            // The stored amount is updated only after the count finishes, so a tally started
            // before then counts from the old value.
            yield return StartCoroutine(this.tallyComponent.AnimateNumberCoroutine(this.creditsLabel, this.currentCreditsAmount, newAmount));
            this.currentCreditsAmount = newAmount;
            
        }

        /// <summary>
        /// Counts from the given starting value instead of the stored one; the effect color is
        /// still chosen by comparing with the stored amount.
        /// </summary>
        public IEnumerator TallyCredits(int initialAmount, int newAmount)
        {
            if(this.enabled == false)
                yield break;

            RunAnimatedEffects(newAmount);
            yield return StartCoroutine(this.tallyComponent.AnimateNumberCoroutine(this.creditsLabel, initialAmount, newAmount));
            this.currentCreditsAmount = newAmount;
            
        }

        public void SetFunds(int funds)
        {
            // The stored amount stays as it was, so the next TallyCredits(newAmount) counts from
            // that value and not from this one.
            this.creditsLabel.localizedText = this.tallyComponent.GetFormattedText(funds);
        }
    }
}
