/*
 * Fills and animates the end-of-match results screen in either a PvP or a PvE layout. A Populate
 * call stores the reward callback and turns on one root. The PvP path also sets labels, the
 * description and win/loss art, then plays the results Animator state from its start. The ANIM_
 * methods, marked as animation events, highlight the winner, fire the reward callback and disable
 * the tap collider. OnTap jumps the state to its end and calls those not yet passed.
 * PopulateReward and SetXpReward only set their own widgets.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using strange.extensions.mediation.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RalveZa
{
    public class ResultsScreenView : View
    {
        public InputDetectable tapInputDetectable;
        public InputDetectable statsButtonInputDetectable;
        public GameObject rewardsParent;
        public GameObject currencyRewardTrailObject;
        public UITexture rewardTexture;
        public UILabel rewardAmount;
        public GameObject xpTrailObject;
        public LocalizedLabel xpAmountLabel;

        public bool player1Won;
        public bool viewingPlayerWon;
        public GameObject pvpRoot;
        public Animator pvpAnimator; // PvP only

        public GameObject buttonParent;
        public InputDetectable rematchButtonInputDetectable;
        public InputDetectable battlesButtonInputDetectable;
        public InputDetectable battlesButtonInputDetectable2;

        public UITexture player1;
        public UITexture player2;
        public LocalizedLabel p1LevelLabel;
        public LocalizedLabel p2LevelLabel;
        public LocalizedLabel p1PointsLabel;
        public LocalizedLabel p2PointsLabel;
        public ParticleSystem p1Particles;
        public ParticleSystem p2Particles;
        public GameObject winParticles;
        public GameObject lossParticles;
        public TweenPosition playerProfileTweener;
        public TweenAlpha p1LoseAlpha;
        public TweenAlpha p2LoseAlpha;
        public LocalizedLabel winLossLabel;
        public GameObject descriptionParent;
        public LocalizedLabel descriptionLabel;
        public UITexture descriptionTexture;
        public LocalizedLabel descriptionPointLabel;
        public UITexture winLossTexture;

        // PvE
        public GameObject pveRoot; // pve only
        public InputDetectable replayButtonInputDetectable;
        public InputDetectable nextMissionButtonInputDetectable;
        public UILabel victoryLabel;
        public UILabel pveMissionLabel;
        public UILabel pveObjectiveLabel;
        public UILabel objective1Label;
        public UILabel objective2Label;
        public UILabel objective3Label;
        public TweenScale obj1Anim;
        public TweenScale obj2Anim;
        public TweenScale obj3Anim;
        public float revealDelayBetweenSections = 0.6f;
        public float itemRevealDuration = 0.25f;
        public AnimationCurve revealCurve;
        public GameObject fundsItemPrefab;

        public int[] sectionValues;

        public long xpAmount;
        private MatchModel match;
        /// <summary>
        /// Set by either Populate call and invoked only through ANIM_ActivateFlyingReward. It may
        /// be null.
        /// </summary>
        private Action rewardCallback;

        protected override void Awake()
        {
            // Anchors the panel to the main view with zero offsets and then clears the anchor
            // again, so the panel does not stay tied to that view.
            GetComponent<UIPanel>().SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0); 
            GetComponent<UIPanel>().SetAnchor(null);
        }

        protected void OnEnable()
        {
            // Both roots stay hidden until a Populate call activates one of them.
            pvpRoot.SetActive(false);
            pveRoot.SetActive(false);
        }

        public GameObject rematchButtons;
        public GameObject ftueButtons;
        public GameObject battlesButton;
        public BoostRewardButtonView boostRewardButtonView;

        public void HideAll()
        {
        }

        public void PopulateReward(string rewardType, int rewardAmountValue)
        {
            
            // Any type other than "soft" falls through to hard currency, including "hard" itself
            // and unknown strings.
            if( rewardType == "soft" )
            {
                rewardTexture.mainTexture = CurrencyType.CURRENCY_SOFT.LoadCurrencyTexture();
                rewardAmount.color = CurrencyType.CURRENCY_SOFT.textColor;
            }
            else
            {
                rewardTexture.mainTexture = CurrencyType.CURRENCY_HARD.LoadCurrencyTexture();
                rewardAmount.color = CurrencyType.CURRENCY_HARD.textColor;
            }

            // Uses plain ToString, so there are no group separators: 1234 shows as "1234".
            rewardAmount.GetComponent<LocalizedLabel>().SetLabel(rewardAmountValue.ToString());
        }

        public void SetXpReward(long xp)
        {
            xpAmount = xp;
            // A long always formats to a non-empty string, so the check in effect guards only the
            // label. A value of 50 produces "+50" followed by the localised XP text.
            string textValue = xp.ToString();
            if (!string.IsNullOrEmpty(textValue) && xpAmountLabel != null)
            {
                xpAmountLabel.localizedText = string.Format("+{0} {1}", textValue, Localization.Get("XP"));
            }
        }

        public void PopulateResultsScreenPvE(string missionDesc, string objectiveName, string obj1Text, bool obj1, string obj2Text, bool obj2, string obj3Text, bool obj3, Action rewardCb)
        {
            rewardCallback = rewardCb;

            pvpRoot.SetActive(false);
            pveRoot.SetActive(true);

            if (viewingPlayerWon)
            {
                victoryLabel.GetComponent<LocalizedLabel>().SetLabel("VICTORY");
            }
            else
            {
                victoryLabel.GetComponent<LocalizedLabel>().SetLabel("DEFEAT");
            }

            pveMissionLabel.GetComponent<LocalizedLabel>().SetLabel(missionDesc);
            pveObjectiveLabel.GetComponent<LocalizedLabel>().SetLabel(objectiveName);
            objective1Label.GetComponent<LocalizedLabel>().SetLabel(obj1Text);
            objective2Label.GetComponent<LocalizedLabel>().SetLabel(obj2Text);
            objective3Label.GetComponent<LocalizedLabel>().SetLabel(obj3Text);
            // Only objectives passed as true replay their scale tween from the start. False ones
            // leave their tween untouched.
            if (obj1)
            {
                obj1Anim.enabled = true;
                obj1Anim.ResetToBeginning();
                obj1Anim.PlayForward();
            }
            if (obj2)
            {
                obj2Anim.enabled = true;
                obj2Anim.ResetToBeginning();
                obj2Anim.PlayForward();
            }
            if (obj3)
            {
                obj3Anim.enabled = true;
                obj3Anim.ResetToBeginning();
                obj3Anim.PlayForward();
            }
        }

        public void PopulateResultsScreenPvP(int p1Level, int p2Level, int p1Points, int p2Points, ResultsScreeVictoryType victoryType, Action rewardCb)
        {
            // Re-enabled for each match so the first tap can skip the sequence. OnTap and
            // ANIM_DisableTapCollider turn it off.
            tapInputDetectable.GetComponent<BoxCollider>().enabled = true;
            rewardCallback = rewardCb;
            pvpRoot.SetActive(true);
            pveRoot.SetActive(false);

            p1LevelLabel.SetLabel(p1Level.ToString());
            p2LevelLabel.SetLabel(p2Level.ToString());
            // A negative score is treated as unknown, so -1 shows "?" while 0 shows "0".
            p1PointsLabel.SetLabel(p1Points >= 0 ? p1Points.ToString() : "?");
            p2PointsLabel.SetLabel(p2Points >= 0 ? p2Points.ToString() : "?");

            // Undoes the previous match's loser fade. Both tweens are stopped and both portraits
            // return to full alpha before ANIM_HighlightWinner replays one.
            p1LoseAlpha.enabled = false;
            p2LoseAlpha.enabled = false;
            p1LoseAlpha.GetComponent<UIWidget>().alpha = 1;
            p2LoseAlpha.GetComponent<UIWidget>().alpha = 1;

            // Each victory type handled here shows either the point label or the icon texture. A
            // type matched by none of these branches leaves the description as it was.
            if (victoryType == ResultsScreeVictoryType.POINTS)
            {
                descriptionTexture.gameObject.SetActive(false);
                descriptionPointLabel.gameObject.SetActive(true);
                // Shows player 1's points whichever side is viewing.
                descriptionPointLabel.SetLabel(p1Points.ToString());
                descriptionLabel.SetLabel(viewingPlayerWon?"RESULTS_YOU_HAVE_MORE_POINTS" : "RESULTS_OPPONENT_HAS_MORE_POINTS");
            }
            else if (victoryType == ResultsScreeVictoryType.HQ)
            {
                descriptionPointLabel.gameObject.SetActive(false);
                descriptionTexture.gameObject.SetActive(true);
                SetDescriptionImage("UI/results/results_hq_icon");
                descriptionLabel.SetLabel(viewingPlayerWon ? "RESULTS_YOU_DESTROYED_HQ" : "RESULTS_OPPONENT_DESTROYED_HQ");
            }
            else if (victoryType == ResultsScreeVictoryType.SURRENDER)
            {
                descriptionPointLabel.gameObject.SetActive(false);
                descriptionTexture.gameObject.SetActive(true);
                SetDescriptionImage("UI/results/results_surrender");
                descriptionLabel.SetLabel(viewingPlayerWon ? "RESULTS_SURRENDER_WIN" : "RESULTS_SURRENDER_LOSE");
            }
            else if (victoryType == ResultsScreeVictoryType.INVASION)
            {
                descriptionPointLabel.gameObject.SetActive(false);
                descriptionTexture.gameObject.SetActive(true);
                SetDescriptionImage("UI/battles/skirmish_protect_ally_vip_invasion");
                descriptionLabel.SetLabel(viewingPlayerWon ? "RESULTS_SKIRMISH_WIN" : "RESULTS_SKIRMISH_LOSE");
            }

            // PLay Win/lose animation
            if (viewingPlayerWon)
            {
                // Text and art follow viewingPlayerWon, while the highlight in
                // ANIM_HighlightWinner follows player1Won.
                winLossLabel.SetLabel("VICTORY");
                winParticles.SetActive(true);
                lossParticles.SetActive(false);
                winLossTexture.mainTexture = Resources.Load<Texture2D>("ui/results/results_checkmark");
            }
            else
            {
                winLossLabel.SetLabel("DEFEAT");
                lossParticles.SetActive(true);
                winParticles.SetActive(false);
                winLossTexture.mainTexture = Resources.Load<Texture2D>("ui/results/results_cross");
            }

            // Starts the state from the beginning. The winner highlight and reward callback then
            // wait for the ANIM_ calls or for OnTap.
            StartCoroutine(PlayResultsScreenSequence());
        }

        public bool SetDescriptionImage(string path)
        {
            var tex = Resources.Load<Texture2D>(path);
            // Resources.Load yields null for a missing path, which clears the texture and returns
            // false.
            return SetDescriptionImage(tex);
        }

        public bool SetDescriptionImage(Texture2D texture)
        {
            descriptionTexture.mainTexture = texture;

            if (texture == null)
                return false;

            // Width becomes height times aspect ratio, e.g. a 256 by 128 texture at height 100
            // becomes 200 wide. The height is left as set.
            float ar = (float)descriptionTexture.mainTexture.width / (float)descriptionTexture.mainTexture.height;
            descriptionTexture.width = (int)(descriptionTexture.height * ar); // Resize to keep the aspect ratio and avoid warping in GUI
            return true;
        }

        public void OnTap()
        {
            // do nothing after skip initial anm
            tapInputDetectable.GetComponent<BoxCollider>().enabled = false;

            // What's the current stage?
            AnimatorStateInfo stateInfo = pvpAnimator.GetCurrentAnimatorStateInfo(0);
            // Read before jumping, since the jump moves the state to its end and the old position
            // would be lost.
            float time = stateInfo.normalizedTime;

            // Jumps layer 0 to normalised time 1, the end of the state.
            pvpAnimator.Play("ResultScreenPvPSequence", 0, 1f);
            

            // Highlight winner
            if (time < 0.045f)
            {
                // Calls the highlight by hand only when the tap came before 0.045 of the state. A
                // tap at 0.2 skips this call but still runs the reward below.
                this.ANIM_HighlightWinner();
            }

            // flying rewards
            if (time < 0.43f)
            {
                // Likewise runs the reward callback only before 0.43, so a tap at 0.5 calls
                // neither method.
                this.ANIM_ActivateFlyingReward();
            }
        }

        private IEnumerator PlayResultsScreenSequence()
        {
            // Plays layer 0 from normalised time 0, so OnTap later reads times measured from the
            // start.
            pvpAnimator.Play("ResultScreenPvPSequence", 0); // start from beginning
            yield return null;
        }

        private void RevealItem(GameObject go)
        {
            // Activates the object and adds a TweenScale if it lacks one. It then widens the
            // object from zero width to full size over itemRevealDuration, following revealCurve.
            go.SetActive(true);
            var tweenScale = GameObjectUtil.GetAndAddIfMissingComponent<TweenScale>(go);
            tweenScale.from = new Vector3(0f, 1f, 1f);
            tweenScale.to = Vector3.one;
            tweenScale.animationCurve = revealCurve;
            tweenScale.duration = itemRevealDuration;
            tweenScale.PlayForward();
        }

        #region Animation Key Call Functions

        // Animation event
        public void ANIM_ActivateFlyingReward()
        {
            // A null callback, as ResultsScreenTest passes, makes this do nothing.
            if (rewardCallback != null)
            {
                rewardCallback();
            }
        }

        // Animation event
        public void ANIM_HighlightWinner()
        {
            // Increase alpha on losing player
            if (player1Won)
            {
                // The winning side comes from player1Won. Its particles start, and the other
                // portrait's lose-alpha tween replays from the beginning.
                p2Particles.gameObject.SetActive(false);
                p1Particles.gameObject.SetActive(true);
                p1Particles.Play();
                p2LoseAlpha.ResetToBeginning();
                p2LoseAlpha.PlayForward();
            }
            else
            {
                p1Particles.gameObject.SetActive(false);
                p2Particles.gameObject.SetActive(true);
                p2Particles.Play();
                p1LoseAlpha.ResetToBeginning();
                p1LoseAlpha.PlayForward();
            }
        }

        public void ANIM_DisableTapCollider()
        {
            // Disables the same collider OnTap turns off, which ends tap-to-skip until the next
            // PvP populate.
            tapInputDetectable.GetComponent<BoxCollider>().enabled = false;
        }

        public void ShowButtons(ResultsScreeButtons showButtons)
        {

            // Shows at most one button group. NONE hides all three, and an unlisted value changes
            // nothing.
            switch (showButtons)
            {
                case ResultsScreeButtons.FTUE:
                    ftueButtons.SetActive(true);
                    rematchButtons.SetActive(false);
                    battlesButton.SetActive(false);
                    break;
                case ResultsScreeButtons.Battles:
                    ftueButtons.SetActive(false);
                    rematchButtons.SetActive(false);
                    battlesButton.SetActive(true);
                    break;
                case ResultsScreeButtons.RematchBattles:
                    ftueButtons.SetActive(false);
                    rematchButtons.SetActive(true);
                    battlesButton.SetActive(false);
                    break;
                case ResultsScreeButtons.NONE:
                    ftueButtons.SetActive(false);
                    rematchButtons.SetActive(false);
                    battlesButton.SetActive(false);
                    break;
            }
        }
        #endregion
    }
}
