/*
 * Animates the profile view's XP and level display toward the user model's values. It can first
 * fly a copy of the level icon from the source object to the level label. It then runs a coroutine
 * that shows "xp/next" and either plays a level-up animation followed by the level-up screen, or
 * fills the progress bar to the current level's fraction. The command stays retained until that
 * coroutine ends.
 */
using strange.extensions.command.impl;
using System.Collections;
using UnityEngine;

namespace RalveZa {
    public class UpdateExperienceVisualCommand : Command {
		[Inject]
		public UpdateExperienceVisualParam paramUpdateXP { get; set; }

		[Inject]
		public IOperationExecutor executor { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

		[Inject]
		public IKeyedGameDataProvider<ExperienceVO> experienceData { get; set; }

		[Inject]
		public UpdateExperienceProgressSignal updateExperienceProgressSignal { get; set; }

		[Inject]
		public UpdateLevelProgressSignal updateLevelProgressSignal { get; set; }

		[Inject]
		public ITravelTrailsService trailsService { get; set; }

		/// <summary>
		/// Mediator of the profile view, looked up once in Execute and shared by the coroutines.
		/// </summary>
		private UserProfileMediator userProfile;

		public override void Execute() {
			Retain();
			userProfile = UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileMediator>();
			if(paramUpdateXP.source != null) {
				trailsService.PlayTrail(DuplicateObject(), userProfile.view.levelLabel.gameObject, TrailType.Generic, null, null, false);
			}

			executor.Execute(UpdateExperienceCoroutine());
		}

		private IEnumerator UpdateExperienceCoroutine() {
			updateExperienceProgressSignal.Dispatch(string.Format("{0}/{1}", userModel.xp, NextLevelXp(userProfile.visualLevel)));

			// When the shown level lags the model, the bar animates to full (1) and UpdateLevel is
			// scheduled after it; Release then runs without waiting for either.
			if(userProfile.visualLevel < userModel.level) {
				executor.ExecuteAfter(userProfile.UpdateLevelCoroutine(userModel.level.ToString(), 1f, true),UpdateLevel());
			} else {
				float progress = ProgressForCurrentLevel(userModel.xp, userModel.level);
				yield return executor.ExecuteYieldable(userProfile.UpdateLevelCoroutine(userModel.level.ToString(), progress, false));
			}
			Release();
		}

		private IEnumerator UpdateLevel() {
		    // Waits until the profile view stops animating before pushing the level-up screen,
		    // then signals and records visualLevel + 1, one level past the shown level.
		    while (userProfile.view.animationDetectable.isAnimating) {
				yield return null;
			}

			navigationService.PerformNavigationOperation<Component>(new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.LEVEL_UP));
			yield return null;
			updateLevelProgressSignal.Dispatch(userProfile.visualLevel + 1);
			yield return null;
			LevelUpAnalyticsRecord.CreateAndSend(userProfile.visualLevel + 1, EAnalyticsRecordFilter.Turbo);
			yield break;
		}

		private long NextLevelXp(long level) {
			// At the max level the next threshold is long.MaxValue; otherwise it is the value
			// stored under the next level's key.
			return (level == ExperienceDataProvider.maxLevel) ? long.MaxValue : experienceData[(level + 1).ToString()].experience;
		}

		/// <summary>
		/// Fraction of the way from this level's threshold to the next: with thresholds 100 and 300
		/// and xp 200, (200 - 100) / (300 - 100) = 0.5. Level 0 starts from 0.
		/// </summary>
		private float ProgressForCurrentLevel(long xp, long level) {
			long currentXp = 0;
			if(level != 0) {
				currentXp = experienceData[level.ToString()].experience;
			}
			long levelXp = NextLevelXp(level);
			long totalLevelNeededForXp = levelXp - currentXp;
			long xpFromPreviousLevel = xp - currentXp;
			float progress = (float)xpFromPreviousLevel / (float)totalLevelNeededForXp;

			return progress;
		}

		/// <summary>
		/// The copy is parented under the level label but takes the source's world position and
		/// rotation, and its local scale.
		/// </summary>
		private GameObject DuplicateObject() {
			GameObject go = Object.Instantiate(userProfile.view.playerLevelIcon.gameObject) as GameObject;
			go.transform.parent = userProfile.view.levelLabel.gameObject.transform;
			go.transform.position = paramUpdateXP.source.transform.position;
			go.transform.rotation = paramUpdateXP.source.transform.rotation;
			go.transform.localScale = paramUpdateXP.source.transform.localScale;
			return go;
		}
    }
}
