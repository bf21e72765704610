using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using Xunit;

namespace RalveZa.Tests
{
	public class ProgressJobTests
	{
		/// <summary>
		/// Daily quests and the daily login reward, on their screens: HQ's daily quests button opens the day's quests
		/// from the server; the login reward button opens the prizes, a tap on one redeems the login quest (its prize
		/// lands on the balance), which fulfils the daily quest, whose redeem input then takes the tap: the server grants
		/// its reward and completes it.
		/// </summary>
		[Fact]
		public void RedeemingAFulfilledDailyQuestGrantsItsRewardAndClosesIt()
		{
			using (GameSession game = new GameSession())
			{
				string itemId = FulfilTheLoginDailyQuest(game);
				GameSession.Click("redeem");

				IQuestService quests = game.Get<IQuestService>();
				GameSession.RunUntil(() => quests.DailyQuests().Count == 1);
				Assert.Equal("quest_daily_win", quests.DailyQuests()[0].id);
				Assert.Equal(ServerStore.STARTING_HARD + 20, game.ServerBalance("currency_hard"));
				Assert.Equal(QuestConstants.QUEST_STATE_COMPLETED, JsonConvert.DeserializeObject<QuestVO>(game.ServerItem(itemId)["data"].ToString()).state);
			}
		}

		/// <summary>
		/// A fulfilled daily quest redeemed elsewhere before the tap: the server refuses the redeem, the error is shown and
		/// the quest's cell keeps its redeem input, as the quest is not redeemed by this tap.
		/// </summary>
		[Fact]
		public void ADailyQuestRedeemRefusedByTheServerLeavesItsCellUnredeemed()
		{
			using (GameSession game = new GameSession())
			{
				string itemId = FulfilTheLoginDailyQuest(game);
				game.Request("quest", "\"session_token\":\"" + game.sessionToken + "\",\"item_id\":\"" + itemId + "\",\"actions\":{\"redeem\":\"1\"}");
				GameSession.Click("redeem");

				GameSession.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageView>() != null);
				Assert.Contains("is already completed", UnityEngine.Object.FindObjectOfType<MessageView>().messageLabel.localizedText);
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<DailyQuestCellView>(), cell => cell.questStateCompletedContent.activeSelf);
			}
		}

		/// <summary>
		/// The daily login reward: the current login quest is the one ready to redeem; before its goals are met the
		/// server refuses the redemption, the caller hears the failure and nothing is granted.
		/// </summary>
		[Fact]
		public void AnUnfulfilledLoginQuestIsRefusedAndGrantsNothing()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				string itemId = SeedQuest(game, "quest_type_login", "{\"id\":\"login_day_1\",\"state\":\"quest_state_ready\",\"progress_goals\":{\"login\":2},\"progress_tracked\":{\"login\":1},\"reward_records\":[[{\"id\":\"currency_soft\",\"quantity\":50}]]}");
				IQuestService quests = game.Get<IQuestService>();
				quests.UpdateQuests();
				GameSession.RunUntil(() => quests.LoginQuests().Exists(quest => quest.item_id == itemId));

				bool? redeemed = null;
				quests.RedeemQuest(itemId, (List<ItemVO> newBalance, QuestVO quest, bool success) => redeemed = success);
				GameSession.RunUntil(() => redeemed != null);

				Assert.False(redeemed);
				Assert.Contains(quests.LoginQuests(), quest => quest.item_id == itemId && quest.state == QuestConstants.QUEST_STATE_READY);
				Assert.Equal(ServerStore.STARTING_SOFT, game.ServerBalance("currency_soft"));
			}
		}

		/// <summary>
		/// Achievements: the rewards service reads the player's tracked event totals, offers the achievements
		/// they reach (not those whose prerequisite achievement is unclaimed), and claiming one grants its reward
		/// entry on the server and into the inventory cache and moves it to the claimed list.
		/// </summary>
		[Fact]
		public void ClaimingAReachedAchievementGrantsItsRewardAndMarksItClaimed()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				game.Request("trackevent", "\"session_token\":\"" + game.sessionToken + "\",\"events\":[{\"event_id\":\"match_won\",\"total\":1}]");
				IRewardsService rewards = game.Get<IRewardsService>();
				bool retrieved = false;
				game.Get<AchievementRetrievalDoneSignal>().AddListener(() => retrieved = true);

				rewards.RetrieveAchievements();
				GameSession.RunUntil(() => retrieved);
				Assert.Equal(1, rewards.GetNumberOfEvents("match_won"));
				Assert.Equal(new[] { "ach_first_win", "ach_enlisted" }, rewards.AvailableAchievements().Select(a => a.id));

				ClaimAchievementResponseVO claim = null;
				game.Get<ClaimAchievementResponseSignal>().AddListener(vo => claim = vo);
				rewards.ClaimAchievement("ach_first_win");
				GameSession.RunUntil(() => claim != null);

				Assert.Equal(new[] { "ach_first_win" }, rewards.ClaimedAchievements().Select(a => a.id));
				Assert.DoesNotContain(rewards.AvailableAchievements(), a => a.id == "ach_first_win");
				Assert.Single(game.Get<IInventoryService>().GetItemsByTemplateId("reward_match_win"));
				Assert.Single(game.Request("getitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":[\"reward_match_win\"]")["items"]);
			}
		}

		/// <summary>
		/// Achievements on their screen: HQ's achievements button lists them, the reached one's collect input claims it
		/// and the rewards popup shows; fetched again from the server, it stays claimed and is not offered again.
		/// </summary>
		[Fact]
		public void AnAchievementClaimedOnItsScreenStaysClaimedWhenFetchedAgain()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				GameSession.Click("achievementsButton");
				GameSession.Click("collect");
				GameSession.RunUntil(() => UnityEngine.Object.FindObjectOfType<MultipleRewardsView>() != null);

				IRewardsService rewards = game.Get<IRewardsService>();
				bool retrieved = false;
				game.Get<AchievementRetrievalDoneSignal>().AddListener(() => retrieved = true);
				rewards.RetrieveAchievements();
				GameSession.RunUntil(() => retrieved);
				Assert.Equal(new[] { "ach_enlisted" }, rewards.ClaimedAchievements().Select(a => a.id));
				Assert.DoesNotContain(rewards.AvailableAchievements(), a => a.id == "ach_enlisted");
			}
		}

		/// <summary>
		/// XP: the experience signal (as the end-turn and results screens dispatch it) grants the xp on the
		/// server; the user model takes the server's xp and, past the experience table's threshold, its new level,
		/// and the level's reward entry is paid. The visual update (as the XP trail sends it on arrival) pushes the
		/// level-up popup: the new level, its unlocked feature and reward, the next level's; OK closes it.
		/// </summary>
		[Fact]
		public void GrantedExperienceRaisesXPAndLevelAndBringsTheLevelReward()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				IUserModel user = game.Get<IUserModel>();
				long level = user.level;
				long? granted = null;

				game.Get<UpdateExperienceDataSignal>().Dispatch(new UpdateExperienceDataParam(xp => granted = xp, null, 120));
				GameSession.RunUntil(() => granted != null);

				Assert.Equal(1, level);
				Assert.Equal(120, granted);
				Assert.Equal(120, user.xp);
				Assert.Equal(2, user.level);
				Assert.Equal(ServerStore.STARTING_SOFT + 100, game.ServerBalance("currency_soft"));

				game.Get<UpdateExperienceVisualSignal>().Dispatch(new UpdateExperienceVisualParam());
				UINavigationController navigation = UnityEngine.Object.FindObjectOfType<UINavigationController>();
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "levelup");
				LevelUpView popup = navigation.TopView().GetComponent<LevelUpView>();
				GameSession.RunUntil(() => popup.levelNumber.localizedText == "2" && popup.nextRewardsGrid.transform.childCount == 3);
				Assert.Equal(new[] { "SHOP", "100" }, popup.rewardsGrid.GetComponentsInChildren<LevelUpRewardCell>().Select(cell => cell.rewardLabel.GetComponent<TurboLocalize>().key));
				GameSession.Click("ok");
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters");
			}
		}

		/// <summary>
		/// From a new start, HQ's daily quests screen, its login reward's prize2 tapped (its 50 soft reach the server),
		/// and the daily quests screen opened again; returns the login daily quest's item id.
		/// </summary>
		static string FulfilTheLoginDailyQuest(GameSession game)
		{
			game.Start();
			game.OpenHQ();
			GameSession.Click("dailyQuestsButton");
			GameSession.Click("dailyLoginRewardButton");
			GameSession.Click("prize2");
			GameSession.RunUntil(() => game.ServerBalance("currency_soft") == ServerStore.STARTING_SOFT + 50);
			GameSession.Click("dismiss");
			GameSession.Click("dailyQuestsButton");
			return game.ServerItems("quest_type_daily").Single(item => item["template_id"].ToString() == "quest_daily_login")["item_id"].ToString();
		}

		static string SeedQuest(GameSession game, string tag, string data)
		{
			JObject created = game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"" + tag + "\",\"tag_ids\":[\"" + tag + "\"],\"quantity\":1,\"data\":" + JsonConvert.ToString(data));
			return created["items"][0]["item_id"].ToString();
		}
	}
}
