/*
 * Full-screen overlay shown between turns, driven by the Show coroutine. Show reads the match
 * length, works out turns left, picks countdown or day labels, fills player levels, scores, colors
 * and pictures, and plays a fade and animator. It then waits about two seconds or until the player
 * clicks. Dismiss starts DismissInternal once. That coroutine fades out, clears the input filter,
 * dispatches the opponent chat and new day signals, and pops this view through the navigation
 * service. Show and DismissInternal share turnData and currentMatchLength.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
	using UnityEngine;
	using strange.extensions.mediation.impl;
	using strange.extensions.signal.impl;

	public class TurnTransitionView : View
	{
		[Inject]
		public IInputService inputService { get; set; }
		[Inject]
		public ShowOpponentChatSignal showOpponentChatSignal {get;set;}
		[Inject]
		public SetDaySignal setDaySignal {get;set;}
		[Inject]
		public IFriendsService friendsService {get;set;}
		[Inject]
		public ICurrentMatchService currentMatchService {get;set;}
		[Inject]
		public IMatchService matchService {get;set;}
		[Inject]
		public INavigationService navigationService { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public IPlayerColorService playerColorService { get; set; }

        [SerializeField] private LocalizedLabel m_currentDayText;
        [SerializeField] private LocalizedLabel m_nextDayText;
        [SerializeField] private UITexture m_Player1Texture;
        [SerializeField] private UITexture m_Player2Texture;
        [SerializeField] private GameObject m_contents;

        public Animator transitionAnimator;

		public GameObject transitionParent;
        public GameObject replayParent;

		public LocalizedLabel p1Level;
		public LocalizedLabel p2Level;
		public LocalizedLabel p1Score;
		public LocalizedLabel p2Score;
        public Color p1Color;
        public Color p2Color;
        public WidgetColorGroupView p1ColorItems;
	    public WidgetColorGroupView p2ColorItems;

        public UITexture replayPlayerTexture;
        public LocalizedLabel replayLevel;
	    public UISprite replayPlayerFrame;
	    public UISprite replayPlayerLevelFrame;

		public InputDetectable inputDetectable;
        public GameObject turnLabel;
        public GameObject turnsLeftLabel;
        public GameObject finalTurnLabel;

        public TweenAlpha fadeInTween;

        private GoTween dayAnim;
		
		private bool isDismissed = false;
		
		private TurnTransitionData turnData;

	    private Coroutine dismissCoroutine;

		private int currentMatchLength;

		protected override void Awake()
		{
			base.Awake();
			// Anchors the widget to the main view with zero offsets and then clears the anchor
			// target.
			GetComponent<UIWidget>().SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
			GetComponent<UIWidget>().SetAnchor((Transform)null);
		}

        public IEnumerator Show(TurnTransitionData data, float secs) 
		{
			// Waits one frame before reading match data or touching the UI.
			yield return null;

			currentMatchLength = matchService.GetMatchLength();

			isDismissed = false;
			
			turnData = data;

			// Counts turns left as length + 1 - day. With a length of 10, toDay 10 gives 1 and
			// toDay 11 gives 0.
			int turnsLeft = (currentMatchLength+1)-turnData.toDay;
			int turnsLeftFrom = (currentMatchLength + 1) - turnData.fromDay;

			// Replay transitions in PVP matches close at once without showing anything.
			if (data.transitionType == TurnTransitionData.TransitionType.REPLAY && currentMatchService.currentMatch.type.id == MatchType.PVP.id)
			{
				DismissImmediate();
				yield break;
			}

			// A countdown with no turns left closes at once. In the example above, toDay 11 ends
			// here.
			if(turnsLeft < 1 && data.isCountDown)
			{
				DismissImmediate();
				yield break;
			}

			// Indexes 0 and 1 assume the match state holds at least two players.
			p1Color = playerColorService.GetPlayerHUDColor(currentMatchService.currentMatch.state.playerStates[0].id);
			p2Color = playerColorService.GetPlayerHUDColor(currentMatchService.currentMatch.state.playerStates[1].id);

			p1ColorItems.SetColor(p1Color);
			p2ColorItems.SetColor(p2Color);

			dismissCoroutine = null;
			
			RequestProfiles();
			
            // The predicate is true for every object except inputDetectable. The filter stays set
            // until DismissInternal clears it.
            inputService.SetInputFilter((GameObject g) => g.gameObject != inputDetectable.gameObject);

            if (data.isCountDown)
            {
				m_currentDayText.SetLabel(turnsLeftFrom.ToString());
                m_nextDayText.SetLabel(turnsLeft.ToString());

				turnLabel.gameObject.SetActive(false);

                // One turn left switches the wording to the singular label text.
                if (turnsLeft == 1)
                {
                    turnsLeftLabel.GetComponent<LocalizedLabel>().SetLabel("TURN LEFT!");
                }

                // For normal countdowns, the last turn swaps the turns-left label for the
                // final-turn label. Replays never show the final-turn label.
                if (turnData.transitionType != TurnTransitionData.TransitionType.REPLAY)
                {
	                //PVE
	                if (turnsLeft == 1)
	                {
		                turnsLeftLabel.SetActive(false);
		                finalTurnLabel.SetActive(true);
	                }
	                else
	                {
		                turnsLeftLabel.SetActive(true);
		                finalTurnLabel.SetActive(false);
	                }
                }
                else
                {
					finalTurnLabel.SetActive(false);
	            }
            }
            else
            {
            	m_currentDayText.SetLabel(turnData.fromDay.ToString());
                m_nextDayText.SetLabel(turnData.toDay.ToString());
                finalTurnLabel.SetActive(false);
                turnsLeftLabel.SetActive(false);
                turnLabel.gameObject.SetActive(true);
            }

            p1Level.SetLabel(currentMatchService.currentMatch.players[0].level.ToString());
            p2Level.SetLabel(currentMatchService.currentMatch.players[1].level.ToString());

            p1Score.SetLabel(currentMatchService.currentMatch.state.playerStates[0].objectivesBonusPoints.ToString());
            p2Score.SetLabel(currentMatchService.currentMatch.state.playerStates[1].objectivesBonusPoints.ToString());
	        
			audioService.PlayFX("Sounds/ui/lockdown", Vector3.zero, 0.5f, false, false);

            fadeInTween.PlayForward();

            if (turnData.transitionType == TurnTransitionData.TransitionType.REPLAY)
			{
				replayParent.SetActive(true);
				transitionParent.SetActive(false);
				// The secs argument is overwritten here and in the other branch, so the wait is 2
				// seconds for replays and 2.1 otherwise.
				secs = 2;
			}
			else
			{
				replayParent.SetActive(false);
				transitionParent.SetActive(true);

				transitionAnimator.Play("BaseAnim", 0);

				// Animator layer 1 is turned on to play NumberFlip only when the day actually
				// changes; otherwise its weight is zeroed.
				if(data.fromDay != data.toDay)
				{
					transitionAnimator.SetLayerWeight(1, 1);
					transitionAnimator.Play("NumberFlip", 1);
				}
				else
				{
					transitionAnimator.SetLayerWeight(1, 0);
				}

		        secs = 2.1f;
			}

			// Clicks on the detector reach OnClicked from here until Dismiss removes the listener.
			inputDetectable.inputClickSignal.AddListener(OnClicked);
			
			float totalWaitTime = 0f;

	        // Adds up frame time until the wait is reached. A click sets isDismissed, which ends
	        // the loop early on the next frame.
	        while (totalWaitTime < secs)
	        {
		        totalWaitTime += Time.deltaTime;

		        if(isDismissed)
		        {
			        Dismiss();
			        break;
		        }

		        yield return null;
	        }
			
			// Calling Dismiss again after an early exit is harmless, because Dismiss starts
			// DismissInternal only while dismissCoroutine is null.
			Dismiss();
			
			// Keeps Show running until the fade-out and pop have finished.
			yield return dismissCoroutine;
	    }

	    private void RequestProfiles()
		{
			//request profile pic to be displayed
			PlayerVO player = currentMatchService.currentMatch.vo.players[1];
			Color bgColor = p2Color;

			if(m_Player1Texture != null)
			{
				PlayerVO p1 = currentMatchService.currentMatch.vo.players[0];
				if(turnData.turnPlayer == p1.name)
				{
					player = p1;
					bgColor = p1Color;
				}

	            if(p1.photo_url != null)
	            {   
	                friendsService.UpdateProfilePicture(OnProfilePicture1Updated,p1.photo_url,p1.id, false);
	            }
			}
			
			{
				PlayerVO p2 = currentMatchService.currentMatch.vo.players[1];
				if(m_Player2Texture != null)
				{
		            if(p2.photo_url != null)
		            {   
		                friendsService.UpdateProfilePicture(OnProfilePicture2Updated,p2.photo_url,p2.id, false);
		            }
				}
			}

			if(replayPlayerTexture != null && turnData.transitionType == TurnTransitionData.TransitionType.REPLAY)
			{
				if(player.photo_url != null)
				{   
	                friendsService.UpdateProfilePicture(OnProfilePictureReplayUpdated,player.photo_url,player.id, false);
				}

				replayLevel.SetLabel(player.level.ToString());
				replayPlayerFrame.color = bgColor;
				replayPlayerLevelFrame.color = bgColor;
			}
		}

        private void OnProfilePicture1Updated(Texture2D texture)
        {
            if (texture != null)
            {
                m_Player1Texture.mainTexture = texture;
            }
        }

		private void OnProfilePicture2Updated(Texture2D texture)
		{
			if(texture != null)
			{
				m_Player2Texture.mainTexture = texture;
			}
		}

		private void OnProfilePictureReplayUpdated(Texture2D texture)
		{
			if(texture != null)
			{
				replayPlayerTexture.mainTexture = texture;
			}
		}
		
        private void DismissImmediate()
        {
            // Pops the view straight away with no fade and without the chat or day signals.
            UINavigationInfo info = new UINavigationInfo(UINavigationOperationType.POP, ViewId.TURN_TRANSITION, false, ViewId.INVALID);
            navigationService.PerformNavigationOperation<Component>(info);
        }

		void Dismiss()
		{
			inputDetectable.inputClickSignal.RemoveListener(OnClicked);

		    // StartCoroutine needs an active object, and the null check keeps DismissInternal from
		    // starting twice.
		    if (dismissCoroutine == null && gameObject.activeInHierarchy)
		    {
				dismissCoroutine = StartCoroutine(DismissInternal());
			}
		}

        private IEnumerator DismissInternal()
        {
            fadeInTween.PlayReverse();

            //SWITCH VISIBLE NUMBERS
            m_currentDayText.transform.localPosition = Vector3.zero;
            // Leaves the current-day text showing the turns left for the new day, for example 1
            // for toDay 10 in a 10-turn match.
            m_currentDayText.SetLabel(((currentMatchLength+1) - turnData.toDay).ToString());
            
            if (m_Player2Texture != null)
            {
                m_Player2Texture.mainTexture = null;
            }

            inputService.ClearCurrentFilter();
            
            float fadeStartTime = Time.time;

            // Polls every 0.1 seconds until at least 0.3 seconds have passed, giving the reversed
            // fade time to play.
            while ((Time.time - fadeStartTime) < 0.3f)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // Chat is shown before the day is set, and both happen before the view is popped.
            if (turnData.chat != null)
            {
                showOpponentChatSignal.Dispatch(turnData.turnPlayer, turnData.chat);
            }

            setDaySignal.Dispatch(turnData.toDay);
            
            UINavigationInfo info = new UINavigationInfo(UINavigationOperationType.POP, ViewId.TURN_TRANSITION, false, ViewId.INVALID);
            navigationService.PerformNavigationOperation<Component>(info);
        }

		private void OnClicked(InputDetectable i)
		{
			// Dismiss stops further clicks, and the flag ends the waiting loop in Show.
			Dismiss();
			isDismissed = true;
		}

		public void Hide()
		{
			m_contents.SetActive(false);
		}

		IEnumerator DoDaySwitch ()
		{
			// Slides the next value in from y 1000 with a bounce. After 0.07 seconds it drops the
			// current value to y -1000. When that finishes, it resets both positions and shows the
			// turns left on the current text.
			Vector3 newDayPos = new Vector3 ( 0f, 1000f, 0f) ;

			m_nextDayText.transform.localPosition = newDayPos;
			m_nextDayText.SetLabel(((currentMatchLength+1) - turnData.toDay).ToString());

			GoTween dayAnim = m_nextDayText.transform.localPositionTo(0.25f, Vector3.zero );
			dayAnim.easeType = GoEaseType.BounceOut;
			Go.addTween(dayAnim);

			yield return new WaitForSeconds(0.07f);

			GoTween dayAnim2 = m_currentDayText.transform.localPositionTo(0.25f, new Vector3 ( 0f, -1000f, 0f) );
			dayAnim2.easeType = GoEaseType.ExpoIn;
			Go.addTween(dayAnim2);

			yield return StartCoroutine(dayAnim2.waitForCompletion());

			m_currentDayText.transform.localPosition = Vector3.zero;
			m_nextDayText.transform.localPosition = newDayPos;
			
			m_currentDayText.SetLabel(((currentMatchLength+1) - turnData.toDay).ToString());
		}
	}
}
