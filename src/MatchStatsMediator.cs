/*
 * Drives the match stats screen. When the populate signal delivers a match, it writes both player
 * names and fills the stats table. It then starts a coroutine that requests each player's profile
 * picture a frame later, reading the match it stored for that purpose. Exit hides this screen and
 * then raises the exit-results signal. Back only hides this screen. All four listeners are
 * registered with the OnEnable and OnDisable mediation events.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	public class MatchStatsMediator : ListenerMediator
	{
		/// <summary>
		/// Set in OnPopulate and read by the picture coroutine; null until the first populate.
		/// </summary>
		private MatchModel myMatch;

		[Inject]
		public MatchStatsView view{ get; set; }

		[Inject]
		public IFriendsService friendsService{ get; set; }

		[Inject]
		public HideMatchStatsScreenSignal hideMatchStatsScreenSignal{ get; set; }

		[Inject]
		public HideResultsScreenSignal hideResultsScreenSignal{ get; set; }

		[Inject]
		public PopulateMatchStatsScreenSignal populateMatchStatsScreenSignal{ get; set; }

		[Inject]
		public EnterCampaignButtonPressedSignal enterCampaignButtonPressedSignal{ get; set; }

		[Inject]
		public GoToBattlesMenuSignal goToBattlesMenuSignal{ get; set; }

		[Inject]
		public ExitResultsScreenButtonSignal exitResultsScreenButtonSignal{ get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListener<InputDetectable>(view.RematchInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnRematchButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
			base.RegisterListener<InputDetectable>(view.ExitInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnExitButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
			base.RegisterListener<InputDetectable>(view.BackInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnBackButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
			base.RegisterListener<MatchModel>(populateMatchStatsScreenSignal, new Action<MatchModel>(this.OnPopulate), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
		}

		public void OnExitButtonClicked(InputDetectable button)
		{
			// The screen is hidden first. The exit signal is handled by ResultsScreenMediator's
			// OnReturnToHqButtonClicked, which applies the balance update, hides the results
			// screen and exits the match.
			hideMatchStatsScreenSignal.Dispatch();
			exitResultsScreenButtonSignal.Dispatch();
		}

		public void OnRematchButtonClicked(InputDetectable button)
		{
		}

		public void OnBackButtonClicked(InputDetectable button)
		{
			hideMatchStatsScreenSignal.Dispatch();
		}

		private void OnPopulate(MatchModel match)
		{
			this.myMatch = match;
			// Assumes players holds at least two entries: index 0 goes to the player1 label and
			// index 1 to the player2 label.
			this.view.player1Name.GetComponent<LocalizedLabel>().SetLabel(match.vo.players[0].name);
			this.view.player2Name.GetComponent<LocalizedLabel>().SetLabel(match.vo.players[1].name);

			this.view.table.PopulateTable(match);

			// The match is stored above before this starts, because the coroutine reads myMatch
			// rather than taking the match as an argument.
			base.StartCoroutine(DelayOneFrameThenRequestPicture());
		}

		private IEnumerator DelayOneFrameThenRequestPicture()
		{
			PlayerVO player = this.myMatch.vo.players[0];
			// Each portrait is requested only if the view has that texture, and each request first
			// waits one frame. With both portraits present, player 1 is requested one frame after
			// populate and player 2 two frames after.
			if (this.view.player1Portrait != null)
			{
				yield return null;
				// A null photo_url skips the request, so the portrait keeps whatever texture it
				// already had.
				if (player.photo_url != null)
				{
					this.friendsService.UpdateProfilePicture(new ProfilePicRetrievedHandler(this.OnProfilePicture1Updated), player.photo_url, player.id, false);
				}
			}

			player = this.myMatch.vo.players[1];
			if (this.view.player2Portrait != null)
			{
				yield return null;
				if (player.photo_url != null)
				{
					this.friendsService.UpdateProfilePicture(new ProfilePicRetrievedHandler(this.OnProfilePicture2Updated), player.photo_url, player.id, false);
				}
			}
			yield break;
		}

		private void OnProfilePicture1Updated(Texture2D texture)
		{
			// A null texture leaves the current portrait texture unchanged.
			if (texture != null)
			{
				this.view.player1Portrait.mainTexture = texture;
			}
		}

		private void OnProfilePicture2Updated(Texture2D texture)
		{
			if (texture != null)
			{
				this.view.player2Portrait.mainTexture = texture;
			}
		}
	}
}
