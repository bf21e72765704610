/*
 * Profile panel: player name, a colored background behind the picture, a level badge, the picture
 * itself and two currency labels. The values arrive from a mediator through these setters.
 */
namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.mediation.impl;

	public class PlayerProfileView : View
    {
        
        public PlayerFundsView playerFunds;
        public LocalizedLabel playerNameLabel;
        public LocalizedLabel softCurrencyAmount;
        public LocalizedLabel hardCurrencyAmount;
        public GameObject bottomProfileSection;
        public UITexture playerProfilePicture;
		public UISprite playerProfilePictureBackground;
		public UISprite playerLevelLabelBackground;
		public LocalizedLabel playerLevelLabel;

        public void Init(string playerName, Color playerColor, int level)
        {
            playerNameLabel.localizedText = playerName;

            SetColor(playerColor);
			SetLevel(level);

		}

		public void SetLevel(int level)
		{
			// A level of 0 or less hides both the badge and its background.
			if (level > 0)
			{
				playerLevelLabelBackground.gameObject.SetActive(true);
				playerLevelLabel.gameObject.SetActive(true);
				playerLevelLabel.SetLabel(level.ToString());
			}
			else
			{
				playerLevelLabelBackground.gameObject.SetActive(false);
				playerLevelLabel.gameObject.SetActive(false);
			}
		}

        public void SetColor(Color playerColor)
        {
            // The player color tints the picture's background sprite, not the name.
            playerProfilePictureBackground.color = playerColor;
        }

        public void ShowBottomSection(int soft, int hard)
        {
            // Both amounts are formatted into the same localized "PLAYER_FUNDS" pattern, with the
            // number as argument {0}.
            softCurrencyAmount.localizedText = string.Format(Localization.Get("PLAYER_FUNDS"), soft);
            hardCurrencyAmount.localizedText = string.Format(Localization.Get("PLAYER_FUNDS"), hard);
        }

        public void HideBottomSection()
        {
        }

        public void UpdateProfilePicture(Texture2D texture)
        {
            playerProfilePicture.mainTexture = texture;
        }

    }
}
