/*
 * Spawns flying number items under the HUD UIRoot and sends them along a trail to an on-screen
 * counter: funds fly to the player's credits label and points fly to a score label. When the trail
 * finishes, a sound plays and the counter is updated, either by a credits tally coroutine or by
 * dispatching setObjectiveScoreSignal. Start resolves hudUIRoot from the parents and hudCamera by
 * the MatchHudCamera tag, and both are needed before any animation.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MatchHudTrailAnimsView : View
	{
		[Inject]
		public ITravelTrailsService trailsService { get; set; }
		
		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public SetObjectiveScoreSignal setObjectiveScoreSignal { get; set; }

		[Inject]
		public IGameObjectService<PlayerStateModel> playerGameObjectService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public FlyingNumberItem fundsItemPrefab;
		public FlyingNumberItem pointsItemPrefab;
		public ObjectiveView objectiveView;

		public UIRoot hudUIRoot { get; private set; }
		public Camera hudCamera { get; private set; }

		protected override void Start()
		{
			base.Start();
			hudUIRoot = GetComponentInParent<UIRoot>();
			hudCamera = GameObject.FindWithTag("MatchHudCamera").camera;
		}

		/// <summary>
		/// sourcePosition is HUD-local, as produced by the mediator. The label shows only the
		/// value, and when the trail ends the credits label counts from initialFunds to finalFunds,
		/// with this view running the coroutine.
		/// </summary>
		public void FundsCollectedAnim(Vector3 sourcePosition, PlayerStateModel targetPlayer, int value, int initialFunds, int finalFunds)
		{
			GameObject fundsAmountGO = NGUITools.AddChild(hudUIRoot.gameObject, fundsItemPrefab.gameObject);
			fundsAmountGO.transform.localPosition = sourcePosition;
			FlyingNumberItem fundsAmount = fundsAmountGO.GetComponent<FlyingNumberItem>();
			fundsAmount.amountLabel.localizedText = value.ToString();

			GameObject playerGO = playerGameObjectService.GetGameObject(targetPlayer);
			PlayerMediator playerMediator = playerGO.GetComponent<PlayerMediator>();
			GameObject targetGO = playerMediator.profileMediator.fundsView.creditsLabel.gameObject;

			audioService.PlayFX("Sounds/ui/burstlaunch");
			trailsService.PlayTrail(fundsAmountGO, targetGO, TrailType.Funds, delegate
			{
				audioService.PlayFX("Sounds/ui/getcrystals");
				StartCoroutine(playerMediator.TallyCredits(initialFunds, finalFunds));
			});
		}

		public void UnitKilledAddPointsAnim(Vector3 sourcePosition, UnitModel killedUnit, PlayerStateModel targetPlayer, int initialScore, int finalScore, Color pointColor)
		{
			GameObject pointsAmountGO = NGUITools.AddChild(hudUIRoot.gameObject, pointsItemPrefab.gameObject);
			pointsAmountGO.transform.localPosition = sourcePosition;
			
			FlyingNumberItem pointsAmount = pointsAmountGO.GetComponent<FlyingNumberItem>();
			// The label reads "+" and the point value followed by the localized "pt" text.
			// Example: a unit worth 10 shows "+10" and that suffix.
			pointsAmount.amountLabel.localizedText = string.Format("+{0}{1}", killedUnit.pointValue, Localization.Get("pt"));

			pointsAmount.amountLabel.GetComponent<UILabel>().color = pointColor;

			MatchModel match = currentMatchService.currentMatch;
			// Index 0 targets the p1 score label. Any other index, including -1 when the player is
			// not found, targets p2. The same index is passed to the score signal when the trail
			// ends.
			int playerIndex = match.state.playerStates.IndexOf(targetPlayer);
			GameObject targetGO = objectiveView.p1ScoreLabel.gameObject;
			if (playerIndex == 0)
				targetGO = objectiveView.p1ScoreLabel.gameObject;
			else
				targetGO = objectiveView.p2ScoreLabel.gameObject;
			
			audioService.PlayFX("Sounds/ui/burstlaunch");
			trailsService.PlayTrail(pointsAmountGO, targetGO, TrailType.Points, delegate
			{
				audioService.PlayFX("Sounds/ui/powerup-short");
				setObjectiveScoreSignal.Dispatch(playerIndex, finalScore, true);
			});
		}
	}
}
