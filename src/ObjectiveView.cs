/*
 * Holds the objective panel's widgets and runs its animations on calls from the mediator. Expand
 * and Collapse swap the edge graphics, tween the window alpha and height, and fade the header
 * labels. They also run the objectives container's own expand or collapse and toggle point
 * previews over the opponent's units and buildings. The open-close collider is switched off while
 * an animation runs and on again at its end. Scores are cached in p1Score and p2Score, and all
 * messages share one label, where a zero-duration message persists and timed messages return to it
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class ObjectiveView : View
    {
        public LocalizedLabel title;
        public LocalizedLabel description;

        public UILabel p1ScoreLabel;
        public UILabel p1ScorePtsLabel;

        public UILabel p2ScoreLabel;
        public UILabel p2ScorePtsLabel;

        public TweenScale p1ScoreTween;
        public TweenScale p2ScoreTween;

        public ParticleSystem p1ScoreParticles;
        public ParticleSystem p2ScoreParticles;

        public GameObject objectiveWindow;

        public InputDetectable objectiveButton;

        public TweenAlpha objectiveWindowFader;

        public GameObject edgeOpen;
        public GameObject edgeClosed;

        public TweenHeight heightTweener;

        public GameObject scoreParent;

        public MomentumMeterView momentumMeter;

        public LocalizedLabel messageLabel;
        public TweenAlpha messageFader;

        public InputDetectable openCloseInputDetectable;
        public Collider openCloseCollider;

        public ObjectivesContainerView objectivesContainer;

        public UITexture objectivesTexture;

        /// <summary>
        /// Last displayed scores; the mediator compares incoming scores against these before
        /// calling SetPlayerScore.
        /// </summary>
        public int p1Score = 0;
        public int p2Score = 0;
        /// <summary>
        /// Starts true, so the first toggle collapses; an immediate collapse at match init
        /// clears it.
        /// </summary>
        private bool isOpen = true;

        /// <summary>
        /// Empty means there is no persistent message. ShowMessageCoroutine stores zero-duration
        /// messages here and shows this text again after each timed message.
        /// </summary>
        private string persistentMessage = string.Empty;
        private IEnumerator matchStartCoroutine;

        [Inject]
        public IMatchPlayers matchPlayers { get; set; }

        [Inject]
        public IUnitIndicatorsService unitIndicatorsService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        public void Init()
        {
            objectivesContainer.Init();
        }

        public void SetPlayerColors(Color p1Color, Color p2Color)
        {
            if (momentumMeter != null)
            {
                momentumMeter.SetPlayerColors(p1Color, p2Color);
            }
        }

        public void SetHeaderTitle(string localizedTitle)
        {
            title.localizedText = localizedTitle;
        }

        public void SetHeaderDescrption(string localizedDescription)
        {
            description.localizedText = localizedDescription;
        }

        /// <summary>
        /// isOpen only changes when the expand or collapse coroutine finishes, so the branch taken
        /// reflects the last completed animation.
        /// </summary>
        public void ToggleView()
        {
            if (isOpen)
            {
                audioService.PlayFX("Sounds/ui/randchirp", Vector3.zero, 1.0f);
                Collapse(false);
            }
            else
            {
                audioService.PlayFX("Sounds/ui/randchirp", Vector3.zero, 1.0f);
                Expand();
            }
        }

        public void Expand()
        {
            StartCoroutine(ExpandCoroutine());
        }

        /// <summary>
        /// Order: the window and its fader start first, then the header fade chain, a 0.4 second
        /// wait, then the container's rows. The collider comes back after the container coroutine,
        /// which returns once its fades have started.
        /// </summary>
        private IEnumerator ExpandCoroutine()
        {
            ToggleDisplayEnemyUnitPointsValue(true);

            objectiveWindow.SetActive(true);
            objectiveWindowFader.PlayForward();
            openCloseCollider.gameObject.SetActive(false);

            heightTweener.PlayReverse();
            edgeClosed.SetActive(false);
            edgeOpen.SetActive(true);

            // The tweens are chained, so the description begins fading in after the title's 0.25
            // seconds, about 0.5 seconds in total.
            GoTween titleTween = new GoTween(title.label, 0.25f, new GoTweenConfig().floatProp("alpha", 1f));
            GoTween descriptionTween = new GoTween(description.label , 0.25f, new GoTweenConfig().floatProp("alpha", 1f));
            GoTweenChain chain = new GoTweenChain();
            chain.append(titleTween).append(descriptionTween);
            chain.play();

            yield return new WaitForSeconds(0.4f);

            objectivesContainer.gameObject.SetActive(true);
            yield return StartCoroutine(objectivesContainer.ExpandCoroutine());
            openCloseCollider.gameObject.SetActive(true);

            isOpen = true;
        }

        public void Collapse(bool immediate = false)
        {
            if (matchStartCoroutine != null)
            {
                StopCoroutine(matchStartCoroutine);
                matchStartCoroutine = null;
            }

            ToggleDisplayEnemyUnitPointsValue(false);
			
			// The immediate branch sets each end state that the animated collapse reaches: window
			// faded and hidden, closed edge shown, header alpha 0, collider active, and isOpen
			// false at once instead of after the animation.
			if(immediate)
			{
				objectiveWindowFader.value = 0f;
				objectiveWindow.SetActive(false);
				openCloseCollider.gameObject.SetActive(false);

		        edgeClosed.SetActive(true);
		        edgeOpen.SetActive(false);

		        objectivesContainer.gameObject.SetActive(false);

		        title.label.alpha = 0f;
		        description.label.alpha = 0f;
		        openCloseCollider.gameObject.SetActive(true);
		
		        // Setting both the widget height and tweenFactor to 1 parks the tweener at its
		        // forward end, matching PlayForward in CollapseCoroutine, so a later PlayReverse
		        // in ExpandCoroutine animates the panel back open.
		        heightTweener.cachedWidget.height = (int)heightTweener.to;
				heightTweener.tweenFactor = 1f;
				isOpen = false;
			}
			else
			{
            	StartCoroutine(CollapseCoroutine());
			}
        }

        /// <summary>
        /// Returns early when there is no opponent; otherwise it toggles the preview on every
        /// opponent unit and on the unit linked to each opponent building.
        /// </summary>
        private void ToggleDisplayEnemyUnitPointsValue(bool visible)
        {
            PlayerStateModel opponent = matchPlayers.GetOpponent(matchPlayers.localPlayer);

            if(opponent == null) return;

            foreach(UnitModel unitModel in opponent.units)
            {
                unitIndicatorsService.TogglePointsPreview(unitModel, visible);
            }

            foreach(BuildingModel buildingModel in opponent.buildings)
            {
                unitIndicatorsService.TogglePointsPreview(buildingModel.associatedUnitBuilding, visible);
            }
        }

        /// <summary>
        /// The description fades before the title, the reverse of expand. Timing: the container
        /// collapse returns at once, then a 0.2 second wait, then the height tween and window
        /// fade-out start, then another 0.2 seconds pass before the window is deactivated and
        /// isOpen is cleared.
        /// </summary>
        private IEnumerator CollapseCoroutine()
        {
            openCloseCollider.gameObject.SetActive(false);

            edgeClosed.SetActive(true);
            edgeOpen.SetActive(false);

            GoTween titleTween = new GoTween(title.label, 0.25f, new GoTweenConfig().floatProp("alpha", 0f));
            GoTween descriptionTween = new GoTween(description.label, 0.25f, new GoTweenConfig().floatProp("alpha", 0f));

            GoTweenChain chain = new GoTweenChain();
            chain.append(descriptionTween).append(titleTween);
            chain.play();
 
            yield return StartCoroutine(objectivesContainer.CollapseCoroutine());
            yield return new WaitForSeconds(0.2f);

            objectivesContainer.gameObject.SetActive(false);

            heightTweener.PlayForward();
            openCloseCollider.gameObject.SetActive(true);
            objectiveWindowFader.PlayReverse();

            yield return new WaitForSeconds(0.2f);

            isOpen = false;
            objectiveWindow.SetActive(false);
        }

        public void SetScoresVisible(bool visible)
        {
            scoreParent.SetActive(visible);
        }

        /// <summary>
        /// Effects play only on a real increase with effects enabled. A gain above 20, such as 10
        /// to 35, asks the meter for the big explosion. Without an increase, or with effects off,
        /// the meter is reset to both scores without animation.
        /// </summary>
        public void SetPlayerScore(int playerIndex, int score, bool isOverTake, bool showEffectsAndMessages)
        {
            //private member access based on player index
            UILabel scoreLabel = playerIndex == 0? p1ScoreLabel : p2ScoreLabel;
            UILabel scorePtsLabel = playerIndex == 0? p1ScorePtsLabel : p2ScorePtsLabel;
            TweenScale scoreTween = playerIndex == 0? p1ScoreTween : p2ScoreTween;
            ParticleSystem scoreParticles = playerIndex == 0? p1ScoreParticles : p2ScoreParticles;
            int oldScore = playerIndex == 0? p1Score : p2Score;

            bool playBigExplosion = false;

            if (score > oldScore && showEffectsAndMessages)
            {
                scoreTween.enabled = true;
                scoreTween.ResetToBeginning();
                scoreTween.PlayForward();
                
                scoreParticles.Stop();
                scoreParticles.Play();

                //debatable threashold here
                if(score - oldScore > 20)
                {
                    playBigExplosion = true;
                }
            }

            // The cached score is updated before the meter call, so SetScores and InitScores
            // receive both current values.
            if (playerIndex == 0)
            {
                p1Score = score;
            }
            else
            {
                p2Score = score;
            }

            if (momentumMeter != null)
            {
                if (score > oldScore && showEffectsAndMessages)
                {
                    momentumMeter.SetScores(p1Score, p2Score, playBigExplosion, playerIndex);
                    StartCoroutine(WhitenScore(scoreLabel, scorePtsLabel));
                }
                else
                {
                    momentumMeter.InitScores(p1Score, p2Score);
                }
            }

            // The text is set through the label's LocalizedLabel component, so each score label
            // must carry one.
            scoreLabel.GetComponent<LocalizedLabel>().SetLabel(score.ToString());
        }

        /// <summary>
        /// Both labels go back to label1's colour as it was before whitening, once 3 seconds have
        /// passed.
        /// </summary>
        private IEnumerator WhitenScore(UILabel label1, UILabel label2)
        {
            Color oldColor = label1.color;
            label1.color = Color.white;
            label2.color = Color.white;

            yield return new WaitForSeconds(3f);

            label1.color = oldColor;
            label2.color = oldColor;
        }
		
		public void ShowObjectiveAtMatchStart()
		{
			Expand();
		}

        public void ShowMessage(string message, float duration, bool excited)
        {
            StartCoroutine(ShowMessageCoroutine(message, duration, excited));
        }
		
		/// <summary>
		/// A stored persistent message fades out before anything new is shown, so two texts never
		/// overlap on the shared label.
		/// </summary>
		private IEnumerator ShowMessageCoroutine(string message, float duration, bool excited)
		{
            // If we are aleady displaying a message, fade out.
            if (!string.IsNullOrEmpty(persistentMessage))
            {
                messageFader.PlayReverse();
                yield return new WaitForSeconds(messageFader.duration);
            }

            // Show the new message.
            bool isPersistent = duration < 1e-3f;
            if (isPersistent)
            {
                persistentMessage = message;
                if (string.IsNullOrEmpty(message))
                {
                    yield break;
                }
            }
            
			messageLabel.gameObject.SetActive(true);
            messageLabel.SetLabel(message);
            messageFader.PlayForward();
            // For a persistent message the coroutine still waits here, then ends with the label
            // left visible.
            yield return new WaitForSeconds(duration + messageFader.duration);

            // If we got this far then this is not the persistent message.
            if (!isPersistent)
            {
                messageFader.PlayReverse();
                yield return new WaitForSeconds(messageFader.duration);

                // Show the persistent message, if any.
                if (!string.IsNullOrEmpty(persistentMessage))
                {
                    // After a timed message, the stored persistent text returns. Example: with
                    // persistent text stored, a 2 second message fades in, waits, fades out, and
                    // then the persistent text fades back in.
                    messageLabel.SetLabel(persistentMessage);
                    messageFader.PlayForward();
                    yield return new WaitForSeconds(messageFader.duration);
                }
                else
                {
                    messageLabel.gameObject.SetActive(false);
                }
            }
		}
    }
}
