/*
 * Holds the scene references for the achievements screen: two tables and three tap targets. The
 * two Show methods switch which table is visible, and after either call exactly one of the two
 * tables is active.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class AchievementsView : View
	{
		public UITexture selfTexture;
		public AchievementsNewTableController achievementsNew;
		public AchievementsClaimedTableController achievementsClaimed;
		public InputDetectable newAchievementsInputDetectable;
		public InputDetectable completedAchievementsInputDetectable;
		public InputDetectable dailyQuestInputDetectable;
		public Transform rewardsViewPrefab;

		protected override void Awake()
		{
			base.Awake();
		}
		
		protected void OnEnable()
		{
		}
		
		protected void OnDisable()
		{
		}
		
		public void ShowInProgressAchievments()
		{
			// The in-progress table is also what AchievementsMediator shows when retrieval
			// completes.
			this.achievementsNew.gameObject.SetActive(true);
			this.achievementsClaimed.gameObject.SetActive(false);
		}

        public void ShowCompletedAchievements()
        {
            this.achievementsClaimed.gameObject.SetActive(true);
            this.achievementsNew.gameObject.SetActive(false);
        }
	}
}
