/*
 * Fills one leaderboard row from a LeaderboardScoreCellInfo. Init stores the info and passes its
 * scoreState to SetVisualState, which switches between the empty and default content objects; for
 * the default state it then fills the name, score, rank, photo, tint and alliance logo. The label
 * colors read on the first default-state setup become the baseline that rows ranked above 3 are
 * reset to. isVisible relies on the background sprite found during that setup.
 */
using UnityEngine;

namespace RalveZa
{
	public class LeaderboardScoreCellView : CellView<LeaderboardScoreCellInfo> 
	{
		public LocalizedLabel userIdLabel;
		public LocalizedLabel scoreLabel;
		public UITexture allianceLogo;
		public LocalizedLabel rankLabel;

		public UISprite portraitFrame;
		public UISprite tintSprite;
		UISprite backgroundSprite;
		public ImageLoadingView imageLoading;
		public GameObject leaderboardStateEmptyContent;
		public GameObject leaderboardStateDefaultContent;
		public Animator leaderboardAnimator;

		/// <summary>
		/// Channels are 0-255 values divided by 255, e.g. 28/255 is about 0.11 and 236/255 about
		/// 0.93.
		/// </summary>
		public Color otherColor = new Color(28.0f/255.0f, 28.0f/255.0f, 100.0f/255.0f);
    	public Color yourColor = new Color(78.0f/255.0f, 78.0f/255.0f, 236.0f/255.0f);
		public Color topPerformerColor = Color.yellow;

		LeaderboardScoreCellInfo info;

		Color defaultRankColor;
		Color defaultUserIdColor;
		Color defaultScoreColor;
		/// <summary>
		/// Stays true once the label colors are captured, so a reused top-3 row never has its
		/// yellow copied in as the default.
		/// </summary>
		bool defaultColorsCached;

		/// <summary>
		/// A null info is ignored and the previous visual state stays.
		/// </summary>
		public override void Init(LeaderboardScoreCellInfo info)
		{
			if (info == null)
			{
				return;
			}
			this.info = info;
			SetVisualState(info.scoreState);
		}


		/// <summary>
		/// Only the default state reads scoreVO, so empty rows need no data.
		/// </summary>
		public void SetVisualState(LeaderboardScoreState leaderboardState)
		{
			// A state other than these two cases changes nothing, leaving the row as it was.
			switch (leaderboardState)
			{
				case LeaderboardScoreState.LeaderboardScoreStateEmpty:

					leaderboardAnimator.enabled = false;
					leaderboardStateEmptyContent.SetActive(true);
					leaderboardStateDefaultContent.SetActive(false);
					break;
				
				case LeaderboardScoreState.LeaderboardScoreStateDefault:
				
					leaderboardAnimator.enabled = true;
					leaderboardStateEmptyContent.SetActive(false);
					leaderboardStateDefaultContent.SetActive(true);
					InitDefaultState();
					break;
			}
		}

		void InitDefaultState()
		{
			userIdLabel.label.text = info.scoreVO.name;
			scoreLabel.label.text = info.scoreVO.score.ToString();

			// Cached on first use; isVisible reads it and fails if called before a default-state
			// init.
			if (backgroundSprite == null)
			{
				backgroundSprite = GetComponent<UISprite>();
			}

			tintSprite.color = (info.isCurrentUser) ? yourColor : otherColor;

			// An empty photo_url skips SetImageUrl, leaving imageLoading as it was.
			if (!string.IsNullOrEmpty(info.scoreVO.photo_url))
			{
				imageLoading.SetImageUrl(info.scoreVO.photo_url);
			}

			rankLabel.label.text = info.rank.ToString();

			var allianceName = info.scoreVO.allianceName;

			// An empty alliance name and "turbo" each get their own logo; any other name gets
			// none.
			if (string.IsNullOrEmpty(allianceName))
			{
				allianceLogo.mainTexture = Resources.Load<Texture2D>("UI/allianceLogos/portrait_logo_nexon");
			}
			else if (allianceName == "turbo")
			{
				allianceLogo.mainTexture = Resources.Load<Texture2D>("UI/allianceLogos/portrait_logo_turbo");
			}
			else
			{
				allianceLogo.mainTexture = null;
			}

			// The capture happens before any top-3 coloring below, so the first row's prefab
			// colors are what gets saved.
			if (!defaultColorsCached)
			{
				defaultRankColor = rankLabel.label.color;
				defaultUserIdColor = userIdLabel.label.color;
				defaultScoreColor = scoreLabel.label.color;
				defaultColorsCached = true;
			}

			// Check for top 3 color change
			if (info.rank <= 3)
			{
				portraitFrame.gameObject.SetActive(true);
				ColorTextAndFrame();
			}
			else
			{
				portraitFrame.gameObject.SetActive(false);
				rankLabel.label.color = defaultRankColor;
				userIdLabel.label.color = defaultUserIdColor;
				scoreLabel.label.color = defaultScoreColor;
			}
		}

		void ColorTextAndFrame()
		{
			rankLabel.label.color = topPerformerColor;
			portraitFrame.color = topPerformerColor;
			userIdLabel.label.color = topPerformerColor;
			scoreLabel.label.color = topPerformerColor;
		}

		public bool isVisible()
		{
			return backgroundSprite.isVisible;
		}

		/// <summary>
		/// InitDefaultState assigns the logo again on the next default-state setup, so clearing it
		/// here loses nothing for a reused cell.
		/// </summary>
		void OnDisable()
		{
			allianceLogo.mainTexture = null;
		}
	}
}
