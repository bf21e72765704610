/*
 * Presents the level-up popup. OnEnable sizes it to the main view and empties both reward grids,
 * ShowLevelUp restarts the particles, and SetNewLevel shows the old level while storing the new
 * one for IncrementLevelLabel. AddReward places a cell in the current or next grid at alpha 0 and
 * recenters that grid. ShowAllRewards, started from an animation event, then fades the cells in
 * one after another, current grid first.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using System;

namespace RalveZa
{
	public class LevelUpView : View 
	{	
        #region Public Properties
		public InputDetectable okInput;
		
		// Containers
		public GameObject levelUpContainer;
		public GameObject okContainer;
		public GameObject levelRevealContainer;

        // Numbers
		public LocalizedLabel levelNumber;
        [NonSerialized]
        public string currentLevel;

        public UIGrid rewardsGrid;
        public UIGrid nextRewardsGrid;
        
        // Prefab
        public GameObject levelUpRewardPrefab;
		public GameObject levelUpCurrencyRewardPrefab;
		public GameObject levelUpFeatureRewardPrefab;
		
		// VFX
		public ParticleSystem levelUpParticles;

        // Widget for cached view
        public UIWidget cachedWidget;
		#endregion

		#region View Methods
		protected void OnEnable()
		{
			// Get the main view size and set ourself to that, to prevent us from overflowing.
			UIWidget mainViewWidget = UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.GetComponent<UIWidget>();
			cachedWidget.width = mainViewWidget.width;
			cachedWidget.height = mainViewWidget.height;

			RemoveAllRewards(rewardsGrid);
			RemoveAllRewards(nextRewardsGrid);
		}

		/// <summary>
		/// Children are gathered first and destroyed afterwards, so the transform is not changed
		/// while it is being enumerated.
		/// </summary>
		protected void RemoveAllRewards(UIGrid grid)
		{
			// CLear list of all rewards
			List<GameObject> childrenToDestroy = new List<GameObject>();
			foreach(Transform child in grid.transform)
			{
				childrenToDestroy.Add(child.gameObject);
			}
			childrenToDestroy.ForEach((child)=>
			{
				Destroy(child);
			});
		}

		public void UpdateGrid(UIGrid grid)
		{
			// Shifts the grid left by half its span to center the row. For example, 3 children
			// with cellWidth 100 give x = -(2 * 100 / 2) = -100. repositionNow then asks the grid
			// to lay the cells out again.
			grid.transform.localPosition = new Vector3(-((grid.transform.childCount-1) * grid.cellWidth/2),grid.transform.localPosition.y);
            grid.repositionNow = true;
		}

        public void IncrementLevelLabel()
        {
            levelNumber.localizedText = currentLevel;
        }
		#endregion

		#region LevelUp Manipulation Methods
		public void ShowLevelUp()
		{
			levelUpContainer.SetActive (true);
			
			// Play VFX before the level reveal
			levelUpParticles.Stop ();
			levelUpParticles.gameObject.SetActive(true);
			levelUpParticles.Play();
		}

		public void SetNewLevel(long newVisualLevel)
        {
            // Set the level number to left behind one
            levelNumber.localizedText = (newVisualLevel - 1).ToString();     
            // Write the current visual level value
            currentLevel = newVisualLevel.ToString();
        }	
		#endregion

		#region Rewards

		public void AddReward(LevelUpRewardViewData data)
		{
			Logger.Log (string.Format("Adding Reward: {0}",data.title), GameLoggerLevel.UI);

			UIGrid targetGrid = GridForLevelTier(data.rewardLevelTier);

			var rewardGO = NGUITools.AddChild(targetGrid.gameObject,XPUtil.PrefabForRewardType(data.rewardType));
			var cell = rewardGO.GetComponent<LevelUpRewardCell>();
			cell.SetLabel(data.title);
			cell.UpdateImage(data);
			cell.rewardLabel.label.color = XPUtil.ColorForRewardType(data.rewardType);
			// Only CURRENT-tier cells get shootsTrail, so only rewards earned now play a trail
			// when disabled.
			cell.transform.parent = targetGrid.transform;
            
            //only the ones we earn now should shoot a trail.
            if (data.rewardLevelTier == LevelUpRewardLevelTier.CURRENT)
            {
                cell.shootsTrail = true;
            }
            UpdateGrid(targetGrid);
			var widget = rewardGO.GetComponent<UIWidget>();
			// Cells start invisible so that ShowAllRewards can fade them in.
			widget.alpha = 0;
		}

		public void AnimationEventShowAllRewards()
		{
			StartCoroutine(ShowAllRewards());
		}

		public IEnumerator ShowAllRewards()
		{
			// Show rewards
			foreach (Transform reward in rewardsGrid.transform)
			{
				UIWidget rewardWidget = reward.GetComponent<UIWidget>();
				rewardWidget.alpha = 0;
			
				// Each fade lasts 0.25 s and is awaited before the next one starts. For example, 4
				// rewards in total take about 1 s.
				GoTween tween = new GoTween(rewardWidget, 0.25f, new GoTweenConfig().floatProp("alpha", 1.0f));
				Go.addTween(tween);
				yield return StartCoroutine(tween.waitForCompletion());
			}

			// Show future rewards
			foreach (Transform reward in nextRewardsGrid.transform)
			{
				UIWidget rewardWidget = reward.GetComponent<UIWidget>();
				rewardWidget.alpha = 0;
				
				GoTween tween = new GoTween(rewardWidget, 0.25f, new GoTweenConfig().floatProp("alpha", 1.0f));
				Go.addTween(tween);
				yield return StartCoroutine(tween.waitForCompletion());
			}
		}

		UIGrid GridForLevelTier(LevelUpRewardLevelTier tier)
		{
			// Any tier other than CURRENT goes into the next-rewards grid.
			return tier == LevelUpRewardLevelTier.CURRENT ? rewardsGrid : nextRewardsGrid;
		}

		#endregion

	}
}
