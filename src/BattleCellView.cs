/*
 * Fills one battle row from a BattleCellInfo. Init records the match id, then sets the score,
 * waiting time, nudge animation, turns-left text, opponent name and picture, and the completed
 * marker, skipping each widget left unassigned. The waiting text comes from SetTimeSinceLastMove,
 * which subtracts dateUpdated from the current epoch milliseconds and lets CreateDurationKey
 * choose a unit key and count. The opponent picture arrives later through the friends service
 * callback, and OnDisable clears it again.
 */
using System;
using UnityEngine;

using strange.extensions.mediation.impl;


namespace RalveZa
{
	public class BattleCellView : CellView<BattleCellInfo>
	{
		public LocalizedLabel turnsLocalizedLabel;
		public LocalizedLabel waitLocalizedLabel;
		public BattleScore scoreView;
		public LocalizedLabel statusLocalizedLabel;
		public UITexture opponentTexture;
		public LocalizedLabel opponentLocalizedLabel;
		public Animator nudgeAnimator;
		[NonSerialized]
		public string matchId;
		public GameObject completedIndicator;

		[Inject]
		public IFriendsService friendService { get; set; }

		public override void Init(BattleCellInfo info)
		{

			// matchId is set before the empty check, so an empty row still overwrites any earlier
			// id while its widgets keep their old content.
			matchId = info.matchId;

			// Ignore if the row is empty
			if (string.IsNullOrEmpty(matchId))
			{
				return;
			}

			// score
			if (scoreView != null)
			{
				scoreView.Init(info.yourPoints, info.opponentPoints);
			}
			// Time since last move
			if (waitLocalizedLabel != null)
			{
				SetTimeSinceLastMove(info.dateUpdated);
			}

			// nudged
			if (info.nudgeTimeLeft > 0)
			{
				// Any positive nudgeTimeLeft starts the animator at speed 60, whatever time
				// remains.
				SetNudged(true, 60);
			}

			// Turns left
			if (turnsLocalizedLabel != null)
			{
				turnsLocalizedLabel.SetLabel(info.turnsLeftString);
			}

			// Image update
			if (info.opponent != null)
			{
				friendService.UpdateProfilePicture(OnOpponentPicUpdated, info.opponent.photo_url, info.opponent.id, false);

				if (opponentLocalizedLabel != null)
				{
					opponentLocalizedLabel.localizedText = info.opponent.name;
				}
			}

			if (completedIndicator != null)
			{
				completedIndicator.SetActive(info.isCompleted);
			}
		}

		void OnOpponentPicUpdated(Texture2D texture)
		{

			opponentTexture.mainTexture = texture;

		}

		/// <summary>
		/// Returns the largest unit strictly exceeded, with the truncated count in param. For
		/// example, 150,000 ms gives minutes and 2, and exactly 86,400,000 gives hours and 24. One
		/// minute or less, even a negative value, gives minutes and 1.
		/// </summary>
		string CreateDurationKey(long millis, out long param)
		{
			param = 1;

			long DAY_MILLIS = 86400000;
			if (millis > DAY_MILLIS)
			{
				param = millis / DAY_MILLIS;
				return "BATTLES_WAITING_DAYS";
			}

			long HOUR_MILLIS = 3600000;
			if (millis > HOUR_MILLIS)
			{
				param = millis / HOUR_MILLIS;
				return "BATTLES_WAITING_HOURS";
			}

			long MINUTE_MILLIS = 60000;
			if (millis > MINUTE_MILLIS)
			{
				param = millis / MINUTE_MILLIS;
				return "BATTLES_WAITING_MINUTES";
			}

			return "BATTLES_WAITING_MINUTES";
		}


		void SetTimeSinceLastMove(long dateUpdated)
		{

			// Display the 'Xd/h/m' since last move.
			long now = DateTimeUtil.GetMillisecondsSinceEpoch();
			long sinceLastMove = now - dateUpdated;

			long param;
			string localizeKey = CreateDurationKey(sinceLastMove, out param);
			waitLocalizedLabel.SetLabel(localizeKey, param.ToString());
		}

		public void SetNudged(bool nudged, float speed = 1f)
		{
			if (nudged && nudgeAnimator != null)
			{
				nudgeAnimator.enabled = true;
				nudgeAnimator.speed = speed;
			}
		}

		protected void OnDisable()
		{

			if (opponentTexture != null)
			{
				opponentTexture.mainTexture = null;
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
