/*
 * Renders one daily quest cell. Init sets the visual state and, unless the quest is empty, the
 * progress text, title, description and reward currency art. SetVisualState switches five content
 * groups by state, and OnNewQuestAnimation switches to the new-quest layout.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyQuestCellView : CellView<DailyQuestCellInfo>
	{
		public LocalizedLabel titleLabel;
		public LocalizedLabel descriptionLabel;
		public LocalizedLabel rewardAmountLabel;

		public UITexture rewardTexture;
		public LocalizedLabel progressLabel;

		public GameObject questStateInProgressContent;
		public GameObject questStateEmptyContent;
		public GameObject questStateCompletedContent;
		public GameObject questStateRedeemedContent;
		public GameObject questStateNewContent;

		public Animator questAnimator;

		public override void Init(DailyQuestCellInfo questInfo)
		{
			// Empty cells keep whatever text and textures they already had; only their content
			// groups change.
			SetVisualState(questInfo.questState);

            if (questInfo.questState != DailyQuestState.QuestStateEmpty)
            {
                SetQuestProgress(questInfo.progress, questInfo.goal);
				titleLabel.SetLabel(questInfo.name);
				descriptionLabel.SetLabel(questInfo.description);

				rewardTexture.mainTexture = questInfo.rewardCurrencyType.LoadCurrencyTexture();
				rewardAmountLabel.SetLabel(questInfo.rewardCurrencyQuantity.ToString());
				rewardAmountLabel.label.color = questInfo.rewardCurrencyType.textColor;
            }
        }

		public void SetVisualState(DailyQuestState questState){
			// The animator is disabled first and turned back on only for QuestStateNew.
			questAnimator.enabled = false;
			switch(questState)
			{
			case DailyQuestState.QuestStateEmpty:
				questStateEmptyContent.SetActive(true);
				
				questStateNewContent.SetActive(false);
				questStateInProgressContent.SetActive(false);
				questStateCompletedContent.SetActive(false);
				questStateRedeemedContent.SetActive(false);
				break;

			// New turns on the empty content and starts the animator, and leaves the other groups
			// in their previous active state.
			case DailyQuestState.QuestStateNew:
				questStateEmptyContent.SetActive(true);
				questAnimator.enabled = true;
				break;
			
			case DailyQuestState.QuestStateStarted:
				questStateEmptyContent.SetActive(false);
				questStateNewContent.SetActive(false);
				questStateInProgressContent.SetActive(true);
				questStateCompletedContent.SetActive(false);
				questStateRedeemedContent.SetActive(false);
				break;
			
			// Completed and Redeemed both keep the in-progress content visible and add their own
			// group on top of it, while Started shows the in-progress content alone.
			case DailyQuestState.QuestStateCompleted:
				questStateEmptyContent.SetActive(false);
				questStateNewContent.SetActive(false);
				questStateInProgressContent.SetActive(true);
				questStateCompletedContent.SetActive(true);
				questStateRedeemedContent.SetActive(false);
				break;
			
			case DailyQuestState.QuestStateRedeemed:
				questStateEmptyContent.SetActive(false);
				questStateNewContent.SetActive(false);
				questStateInProgressContent.SetActive(true);
				questStateCompletedContent.SetActive(false);
				questStateRedeemedContent.SetActive(true);
				break;

			}
		}

		public void SetQuestProgress(int progress, int goal){
			// Example: progress 3 and goal 5 show "3/5". The values are not clamped.
			progressLabel.localizedText = string.Format("{0}/{1}", progress, goal);
		}

		/// <summary>
		/// Shows the new and in-progress groups and hides the rest, including the empty content
		/// that QuestStateNew turned on.
		/// </summary>
		public void OnNewQuestAnimation(){
			questStateEmptyContent.SetActive(false);
			questStateNewContent.SetActive(true);
			questStateInProgressContent.SetActive(true);
			questStateCompletedContent.SetActive(false);
			questStateRedeemedContent.SetActive (false);
		}

	}

}
