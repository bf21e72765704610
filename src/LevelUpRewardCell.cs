/*
 * One reward cell in the level-up grids. UpdateImage picks an image for the reward and remembers
 * whether it is hard or soft currency, and SetLabel shows a non-empty title. When the cell is
 * marked to shoot a trail, OnDisable plays a currency trail from trailSource. Portrait images load
 * asynchronously through the bundled texture library, and the others load synchronously from
 * Resources.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class LevelUpRewardCell : View 
	{
        public LocalizedLabel rewardLabel;

        public UITexture rewardTexture;

        public GameObject trailSource;

        public bool shootsTrail;
        public CurrencyType currencyType;

        #region Signals
        [Inject]
        public IBundledTexturesLibrary bundledTextureLib { get; set; }

        [Inject]
        public ITravelTrailsService trailsService { get; set; }
        
        #endregion

        public void UpdateImage(LevelUpRewardViewData data)
		{
			if (rewardTexture == null) 
			{ 
                return;
            }

            bool isPortrait = false;
            
            // The out flag decides which loader is used below.
            var resourcePath = XPUtil.ResourcePathForRewardType(data, out isPortrait);
            // currencyType is set before the path check, so a currency cell without an image still
            // plays its trail. Any other reward type leaves currencyType unchanged.
            switch (data.rewardType)
            {
            case LevelUpRewardType.CURRENCY_HARD:
                currencyType = CurrencyType.CURRENCY_HARD;
                break;
            case LevelUpRewardType.CURRENCY_SOFT:
                currencyType = CurrencyType.CURRENCY_SOFT;
                break;
            }

			if (string.IsNullOrEmpty(resourcePath))
            {
				return;
			}
			if (isPortrait) 
			{
				// The texture stays hidden until the asynchronous load hands back the new image.
				rewardTexture.gameObject.SetActive(false);
				bundledTextureLib.LoadUnitTexture(resourcePath, delegate(Texture2D tex) {
					rewardTexture.gameObject.SetActive(true);
					rewardTexture.mainTexture = tex;
				});
			} 
			else
			{
				rewardTexture.mainTexture = Resources.Load<Texture2D>(resourcePath);
			}
        }

        public void SetLabel (string labelText)
        {
            // Null or empty text leaves the label's active state and text untouched.
            if (rewardLabel != null && !string.IsNullOrEmpty(labelText))
            {
                rewardLabel.gameObject.SetActive(true);
                rewardLabel.SetLabel(labelText);
            }
        }

        public void OnDisable()
        {
            // A trail plays only when the service is injected, the cell is flagged and a source
            // exists. LevelUpView flags only CURRENT-tier cells, and non-currency cells play
            // nothing.
            if (trailsService == null || !shootsTrail || trailSource == null)
            {
                return;    
            }

            if (currencyType == CurrencyType.CURRENCY_HARD)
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
