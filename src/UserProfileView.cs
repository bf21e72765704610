/*
 * Shows the player's profile bar: balances, name, level with a progress fill, and a grid of
 * next-level rewards drawn at 70% scale. UpdateProfileOnLoad blanks the balances, empties the fill
 * and shows the level, then after initialLoadDelay seconds writes the name and balances and
 * records them in currentSoft and currentHard. UpdateLevelCoroutine runs three steps strictly in
 * order: tween the fill, play the level-up animation and empty the fill, then write the new level.
 * The Animate methods tally a balance label only when updateFilter allows that currency.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	public class UserProfileView : View
	{
		#region Public Attributes

		public LocalizedLabel softBalanceLabel;
		public LocalizedLabel hardBalanceLabel;
		public LocalizedLabel profileNameLabel;
		public LocalizedLabel progressLabel;
		public PlayerProfileImageView profileImageView;
		public UITexture playerLevelIcon;
		public UISprite levelProgressSprite;
		public LocalizedLabel levelLabel;
		public AnimationDetectable levelUpAnimation;
		public InputDetectable inputDetectable;
		public AnimationDetectable animationDetectable;
		public ShopButtonView shopButtonView;
		public UIGrid nextRewardsGrid;
		public InputDetectable detailsInputDetectable;
		public InputDetectable openDetailsInputDetectable;
		public GameObject detailsView;
		public CurrencyUpdateFilter updateFilter;
		public long currentSoft;
		public long currentHard;
		public HexagonButtonView unitDirectoryButton;
		public float levelProgressAnimationDuration = 0.25f;
		public GoEaseType levelProgressEaseType = GoEaseType.ExpoInOut;
		public float initialLoadDelay = 1.0f;

		#endregion

		#region View Methods

		protected void OnEnable()
		{
			// The reward grid is emptied on every enable, so cells from an earlier showing do not
			// pile up.
			RemoveAllRewards();
		}

		public void SetDirectoryActive(bool active)
		{
			unitDirectoryButton.SetButtonEnabled(active);

		}

		public void RemoveAllRewards()
		{
			GameObjectUtil.DestroyAllChildren(nextRewardsGrid.transform);
		}

		public void AddReward(LevelUpRewardViewData data)
		{
			Logger.Log (string.Format("Adding Reward: {0}",data.title), GameLoggerLevel.UI);
			var rewardGO = NGUITools.AddChild(nextRewardsGrid.gameObject,XPUtil.PrefabForRewardType(data.rewardType));
			var cell = rewardGO.GetComponent<LevelUpRewardCell>();
			cell.SetLabel(data.title);
			cell.UpdateImage(data);
			cell.rewardLabel.label.color = XPUtil.ColorForRewardType(data.rewardType);
			cell.transform.parent = nextRewardsGrid.transform;
			cell.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
			var widget = rewardGO.GetComponent<UIWidget>();
			// Unlike the level-up popup, these cells are fully visible at once rather than waiting
			// for a fade.
			widget.alpha = 1.0f;
		}

		public void UpdateGrid()
		{
			nextRewardsGrid.Reposition();
			// After Reposition lays the cells out, the grid itself is moved back to the local
			// origin, y included.
			nextRewardsGrid.transform.localPosition = new Vector3(0f,0);
		}

        public IEnumerator UpdateProfileOnLoad(IUserModel user)
        {
            softBalanceLabel.localizedText = string.Empty;
            hardBalanceLabel.localizedText = string.Empty;

            if (levelProgressSprite != null && levelLabel != null)
            {
                levelProgressSprite.fillAmount = 0;
                levelLabel.localizedText = user.level.ToString();
            }

            yield return new WaitForSeconds(initialLoadDelay);

            UpdateProfileText(user);
        }

        void UpdateProfileText(IUserModel user)
        {
            if (profileNameLabel != null)
            {
                profileNameLabel.localizedText = user.username;
            }
            // "N0" formats with group separators and no decimals. For example, 1234567 becomes
            // "1,234,567" under an English culture.
            softBalanceLabel.localizedText = user.softBalance.ToString("N0");
            hardBalanceLabel.localizedText = user.hardBalance.ToString("N0");
            currentSoft = user.softBalance;
            currentHard = user.hardBalance;
        }

        #endregion

        #region Level Methods

        public IEnumerator UpdateLevelCoroutine(string level, float fillAmount = 1f, bool leveledUp = true)
		{
			// Each step is awaited before the next starts. With the default fillAmount of 1, the
			// bar fills completely before the level-up animation plays.
			yield return StartCoroutine(UpdateLevelProgressCoroutine(fillAmount));

			yield return StartCoroutine(LevelAnimationCoroutine(leveledUp));

			yield return StartCoroutine(LevelLabelChangeCoroutine(level));
        }

        IEnumerator UpdateLevelProgressCoroutine(float fillAmount)
        {
            if (levelProgressSprite == null)
            {
                yield break;
            }

            // Go for guided fill animation of the level progress
            var levelProgressTween = new GoTween(levelProgressSprite, levelProgressAnimationDuration, new GoTweenConfig().floatProp("fillAmount", fillAmount), null);
            levelProgressTween.easeType = levelProgressEaseType;
            Go.addTween(levelProgressTween);
            yield return StartCoroutine(levelProgressTween.waitForCompletion());
        }

		IEnumerator LevelAnimationCoroutine(bool leveledUp)
		{
			if (levelUpAnimation != null && leveledUp) 
			{
				levelUpAnimation.gameObject.SetActive(true);
				// One frame passes after activation before isAnimating is polled.
				yield return null;

				while (levelUpAnimation.isAnimating) 
				{
					yield return null;
				}

				if (levelProgressSprite != null)
				{
					// Once the animation ends, the bar is emptied for the new level. When
					// leveledUp is false, the fill is left as the tween set it.
					levelProgressSprite.fillAmount = 0;
				}
			}
			yield return null;
		}

		IEnumerator LevelLabelChangeCoroutine(string level)
		{
			if (levelLabel == null)
			{
				yield break;
			}
			levelLabel.localizedText = level;
			yield return null;
        }

        #endregion

        #region Currency Number Animation
        public void AnimateSoftCurrencyNumber(long from, long to)
        {
            // Only All or SoftOnly animate. With any other filter value, neither the label nor
            // currentSoft changes.
            if(updateFilter == CurrencyUpdateFilter.All || updateFilter == CurrencyUpdateFilter.SoftOnly)
            {
                // The tally component is fetched on each call and must sit on the same GameObject
                // as this view.
                TallyAnimationOnTextComponent tallyAnim = GetComponent<TallyAnimationOnTextComponent>();
                tallyAnim.AnimateFromNumberToNumber(softBalanceLabel, from, to);
                currentSoft = to;
            }
        }

        public void AnimateHardCurrencyNumber(long from, long to)
        {
            // Only All or HardOnly animate. With any other filter value, neither the label nor
            // currentHard changes.
            if (updateFilter == CurrencyUpdateFilter.All || updateFilter == CurrencyUpdateFilter.HardOnly)
            {
                TallyAnimationOnTextComponent tallyAnim = GetComponent<TallyAnimationOnTextComponent>();
                tallyAnim.AnimateFromNumberToNumber(hardBalanceLabel, from, to);
                currentHard = to;
            }
        }
        #endregion
    }
}
