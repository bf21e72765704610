/*
 * Shows the end-of-turn panel in stages: a loader, XP rewards, turn rewards and more battles. Each
 * Show method activates its stage, hides the others and hides the loader, and OnEnable resets the
 * panel to the loader alone. The reward reveal crossfades to "Reveal" and tallies the label from 0
 * to rewardAmount after 3 seconds. InterruptRewardSequence cancels that wait, jumps the animation
 * near its end and writes the final number directly. showingBattles is set once the battles stage
 * is shown, and the mediator reads it.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;

namespace RalveZa {
    public class EndTurnView : View {

        public GameObject xpRewards;
        public LocalizedLabel xpLabel;
        public Animator xpAnimator;

        public GameObject turnRewards;
        /// <summary>
        /// When false, the chest stage is skipped and battles are shown right after XP.
        /// </summary>
        public bool shouldShowTurnRewards;
        public Animator rewardAnimator;
        public LocalizedLabel rewardAmountLabel;
        public InputDetectable tapToReveal;
        public GameObject questionMark;
        public UITexture currencyTexture;

        public GameObject moreBattles;
        public GameObject quickMatchPrefab;
        public GameObject matchCellPrefab;
        public GameObject quickAndMatchParent;
        public GameObject quickMatchParent;
        public GameObject matchCellParent;
        public GameObject startNewParent;

        /// <summary>
        /// Final value of the reward tally, set from outside before the reveal.
        /// </summary>
        public int rewardAmount;
        public InputDetectable goToBattles;
        public InputDetectable startNew;
        public GameObject fundsItemPrefab;
        public GameObject trailSource;

        public GameObject currencyRewardTrailObject;
        public GameObject loader;
        public bool showingBattles;

        /// <summary>
        /// Horizontal offset of the quick-match button from centre; for example, 400 places it at x
        /// = -400.
        /// </summary>
        public float matchDistanceFromMiddle = 400;

        public BoostRewardButtonView boostRewardButtonView;

        /// <summary>
        /// The pending tally wait, kept so InterruptRewardSequence can stop it.
        /// </summary>
        IEnumerator waitingToTally;

        public void OnEnable() {
            xpRewards.SetActive(false);
            turnRewards.gameObject.SetActive(false);
            moreBattles.gameObject.SetActive(false);
            loader.SetActive(true);
        }

        public void ShowXPRewards(int xpAmount) {
            loader.SetActive(false);
            xpRewards.SetActive(true);
            turnRewards.gameObject.SetActive(false);
            moreBattles.gameObject.SetActive(false);
            // The amount fills the format placeholder, so 35 gives "+35XP!".
            xpLabel.localizedText = Localization.Format("+{0}XP!", xpAmount.ToString());
        }

        public void ShowTurnRewards() {
            loader.SetActive(false);
            turnRewards.gameObject.SetActive(true);
            moreBattles.gameObject.SetActive(false);
            xpRewards.gameObject.SetActive(false);
            questionMark.gameObject.SetActive(true);
            currencyTexture.gameObject.SetActive(false);
            // The chest collider is turned back on here because the mediator disables it after the
            // second tap.
            tapToReveal.GetComponent<BoxCollider>().enabled = true;
            rewardAnimator.Play("IdleLoop");
            // Toggles only the booster component, not its GameObject; later stages turn it off
            // again.
            boostRewardButtonView.enabled = true;
        }

        public void OnTapToReveal() {
            rewardAnimator.CrossFade("Reveal", 0.2f);
            waitingToTally = WaitThenTallyReward();
            StartCoroutine(waitingToTally);
        }

        public IEnumerator WaitThenTallyReward() {
            yield return new WaitForSeconds(3.0f);
            TallyReward();
        }

        public void TallyReward() {
            
            TallyAnimationOnTextComponent tally = rewardAmountLabel.GetComponent<TallyAnimationOnTextComponent>();
            // Expects rewardAmountLabel to carry a TallyAnimationOnTextComponent; the number
            // counts up from 0 to rewardAmount.
            tally.AnimateFromNumberToNumber(rewardAmountLabel, 0, rewardAmount);
            boostRewardButtonView.ShowAmount(true);
        }

        public void InterruptRewardSequence() {
            // Stopping the wait keeps a late TallyReward from restarting the count after the final
            // value has been set.
            if (waitingToTally != null) {
                StopCoroutine(waitingToTally);
                waitingToTally = null;
            }

            // Restarts "Reveal" on the default layer at 80% of its normalized time.
            rewardAnimator.Play("Reveal", -1, 0.8f);
            rewardAmountLabel.SetLabel(rewardAmount.ToString());
            boostRewardButtonView.ShowAmount(true);
        }

        public void ShowMoreBattles() {
            loader.SetActive(false);
            turnRewards.gameObject.SetActive(false);
            boostRewardButtonView.enabled = false;
            moreBattles.gameObject.SetActive(true);
            xpRewards.gameObject.SetActive(false);
            this.showingBattles = true;
        }

        public void ShowStartNew() {
            loader.SetActive(false);
            startNewParent.SetActive(true);
            quickAndMatchParent.SetActive(false);
            boostRewardButtonView.enabled = false;
        }

        public void ShowQuickMatchAndMatch() {
            loader.SetActive(false);
            startNewParent.SetActive(false);
            quickAndMatchParent.SetActive(true);
            boostRewardButtonView.enabled = false;
        }

        public InputDetectable AddQuickMatchAndGetInputDetectable() {
            GameObjectUtil.DestroyAllChildren(quickMatchParent.transform);
            // Old children are removed so only one quick-match button exists; it sits left of
            // centre at height 75.
            quickMatchParent.transform.localPosition = new Vector3(-matchDistanceFromMiddle, 75, 0);
            GameObject child = NGUITools.AddChild(quickMatchParent, quickMatchPrefab);
            InputDetectable input = child.GetComponent<InputDetectable>();
            return input;
        }
    }
}
