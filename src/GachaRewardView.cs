/*
 * Fills one gacha reward slot with an image, an XP amount or boost labels. When the object is
 * disabled, it fires a profile trail from trailSource that matches the reward: XP first, otherwise
 * hard or soft currency chosen by currencyType.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class GachaRewardView : View
    {
        [Inject]
        public ITravelTrailsService trailsService { get; set; }

        public UILabel rewardLabel;
        public UISprite rewardSprite;
        public UITexture rewardTexture;
        public StylizedImageView rewardStylizedImage;

        //XP
        public LocalizedLabel xpAmountLabel;
		public GameObject trailSource;
        public CurrencyType currencyType;
        private long xp;

		public LocalizedLabel boostDuration;
		public LocalizedLabel boostAmount;

        public bool shootsTrail = true;

        public void SetImage(string name, IBundledTexturesLibrary bundledTextureLibrary = null)
        {
            // The sprite path takes priority. Its height comes from the atlas aspect ratio at the
            // current width: for example, a 100x200 atlas sprite at width 300 gets height 600,
            // which is then capped to 450, and the width is recomputed to 225 to keep the ratio.
            if (rewardSprite != null)
            {
                rewardSprite.spriteName = name;
                UISpriteData spriteData = rewardSprite.GetAtlasSprite();
                rewardSprite.height = (int)((float)spriteData.height / (float)spriteData.width * rewardSprite.width);

                if (rewardSprite.height > 450)
                {
                    rewardSprite.height = 450;
                    rewardSprite.width = (int)((float)spriteData.width / (float)spriteData.height * rewardSprite.height);
                }
            }
            else if(rewardStylizedImage != null)
            {
				// Both texture paths load asynchronously through the library, so
				// bundledTextureLibrary has to be passed in for them; the image is only set when
				// the callback fires.
				bundledTextureLibrary.LoadUnitTexture(name, (Texture2D t) => {
					rewardStylizedImage.SetCurrentImage(t, true);
				});

            }
			else if (rewardTexture != null)
			{
				// The texture object stays hidden until the loaded texture is assigned in the
				// callback.
				rewardTexture.gameObject.SetActive (false);

				bundledTextureLibrary.LoadUnitTexture(name, (Texture2D t) => {
                    rewardTexture.gameObject.SetActive(true);
					rewardTexture.mainTexture = t;
				});
			}
        }

        public void SetXpReward(long xp)
        {
            // The value is stored before the zero check so OnDisable can see it; zero leaves the
            // label untouched and selects no XP trail.
            this.xp = xp;

            // workaround until claimed prize is properly generalized
            if (xp == 0)
            {
                return;
            }

            var xpAmount = xp.ToString();

            if (!String.IsNullOrEmpty(xpAmount) && xpAmountLabel != null)
            {
                xpAmountLabel.localizedText = String.Format("+{0} {1}", xpAmount, Localization.Get("XP"));
            }
        }

        public void OnDisable()
        {
            if (trailsService == null || !shootsTrail || trailSource == null)
            {
                return;
            }

            // XP takes precedence over currency; with xp at 0 and a currencyType that is neither
            // hard nor soft, no trail plays.
            if (xp > 0)
            {
                trailsService.PlayProfileTrail(trailSource, TrailType.XP, null, null, true);
            }
            else if (currencyType == CurrencyType.CURRENCY_HARD)
            {
                trailsService.PlayProfileTrail(trailSource, TrailType.HardCurrency, null, null, true);
            }
            else if (currencyType == CurrencyType.CURRENCY_SOFT)
            {
                trailsService.PlayProfileTrail(trailSource, TrailType.SoftCurrency, null, null, true);
            }
        }
    }
}
