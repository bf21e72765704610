/*
 * Fills one leaderboard row from a ScoreVO with the name, score, rank, an alliance logo and a
 * profile photo that is fetched asynchronously. The row is tinted differently when it belongs to
 * the current user. Ranks 1 to 3 get the top-performer color on their text and frame. OnDisable
 * clears both textures while the row is inactive.
 */
using UnityEngine;

namespace RalveZa
{
	public class LeaderboardScoreView : MonoBehaviour 
	{
        #region Dependency Injection

        [Inject]
        public IFriendsService friendsService { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        #endregion

        public LocalizedLabel userIdLabel;
        public LocalizedLabel scoreLabel;
		public UITexture photoTexture;
		public UITexture allianceLogo;
		public LocalizedLabel rankLabel;
		public UISprite portraitFrame;
		public int rank;
		public UISprite tintSprite;

		public Color otherColor = new Color(0.10980392f,0.10980392f,0.39215687f,1.0f);
		public Color yourColor = new Color(0.30588236f,0.30588236f,0.9254902f,1.0f);
        public Color topPerformerColor = Color.yellow;

		UISprite backgroundSprite;


		public void Init(ScoreVO scoreVO, int rank)
		{
			// Set the rank
			this.rank = rank;

			// set username
			userIdLabel.label.text = scoreVO.name;
	

			// set score
			scoreLabel.label.text = scoreVO.score.ToString();
			
			// Grab the background sprite ref
			if (backgroundSprite == null)
			{
				backgroundSprite = GetComponent<UISprite>();
			}
			
			// Set mine tint
			tintSprite.color = otherColor;
			// The tint is set to otherColor just before this check, so a row that is initialized
			// again for another player loses the highlight.
			if (scoreVO.turbo_user_id == userModel.id)
			{
				tintSprite.color = yourColor;
			}
			
			// Get Facebook photo
			if (!string.IsNullOrEmpty(scoreVO.photo_url))
			{
				// The photo arrives later through OnProfileTextureUpdated. With no photo URL,
				// photoTexture keeps whatever it already shows.
				friendsService.UpdateProfilePicture(OnProfileTextureUpdated, scoreVO.photo_url, scoreVO.turbo_user_id);
            }

            // set rank #
            rankLabel.label.text = rank.ToString();
			
			// set alliance name
			string allianceName = scoreVO.allianceName;
			// An empty alliance name gets the default logo and "turbo" gets its own logo. Any
			// other name shows no logo at all.
			if (string.IsNullOrEmpty(allianceName))
			{
				allianceLogo.mainTexture = Resources.Load<Texture2D>("UI/allianceLogos/portrait_logo_cyletix");	
			}
			else if (allianceName == "turbo")
			{
				allianceLogo.mainTexture = Resources.Load<Texture2D>("UI/allianceLogos/portrait_logo_turbo");
			}
			else
			{
				allianceLogo.mainTexture = null;
			}
            
            // Ranks 1, 2 and 3 are recolored, so a rank of 4 or more skips this.
            if(rank <= 3)
            {
                ColorTextAndFrame();
            }

        }

        void ColorTextAndFrame()
        {
            rankLabel.label.color = topPerformerColor;
            portraitFrame.color = topPerformerColor;
            userIdLabel.label.color = topPerformerColor;
            scoreLabel.label.color = topPerformerColor;
        }

		public void OnProfileTextureUpdated(Texture2D texture)
		{
			if (texture != null)
			{
				photoTexture.mainTexture = texture;
			}
		}


		/// <summary>
		/// Relies on Init having run, because backgroundSprite is only fetched there.
		/// </summary>
		public bool isVisible()
		{
			return backgroundSprite.isVisible;
		}

		void OnDisable()
		{
			allianceLogo.mainTexture = null;
			photoTexture.mainTexture = null;
		}

	}
}
