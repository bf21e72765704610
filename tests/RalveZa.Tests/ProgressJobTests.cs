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
		/// Daily quests: the quest service reloads the player's quest items from the server, lists the open daily
		/// quests, and redeeming a fulfilled one (as the daily quest menu does) grants its reward on the server,
		/// hands the new balance to the caller and takes the quest off the list.
		/// </summary>
		[Fact]
		public void RedeemingAFulfilledDailyQuestGrantsItsRewardAndClosesIt()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				string itemId = SeedQuest(game, "quest_type_daily", "{\"id\":\"quest_win\",\"state\":\"quest_state_ready\",\"progress_goals\":{\"match_won\":1},\"progress_tracked\":{\"match_won\":1},\"reward_records\":[[{\"id\":\"currency_soft\",\"quantity\":50}]]}");
				IQuestService quests = game.Get<IQuestService>();

				quests.UpdateQuests();
				GameSession.RunUntil(() => quests.DailyQuests().Count == 1);
				Assert.Equal(itemId, quests.DailyQuests()[0].item_id);
				Assert.Equal("quest_win", quests.DailyQuests()[0].id);
				Assert.True(quests.HasNewOrCompletedDailyQuest());

				List<ItemVO> balance = null;
				bool? redeemed = null;
				quests.RedeemQuest(itemId, (List<ItemVO> newBalance, QuestVO quest, bool success) => { balance = newBalance; redeemed = success; });
				GameSession.RunUntil(() => redeemed != null);

				Assert.True(redeemed);
				Assert.Empty(quests.DailyQuests());
				Assert.Equal(ServerStore.STARTING_SOFT + 50, balance.Single(item => item.template_id == "currency_soft").quantity);
				Assert.Equal(ServerStore.STARTING_SOFT + 50, game.ServerBalance("currency_soft"));
				Assert.Equal(QuestConstants.QUEST_STATE_COMPLETED, JsonConvert.DeserializeObject<QuestVO>(game.ServerItem(itemId)["data"].ToString()).state);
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
				GameSession.RunUntil(() => quests.CurrentLoginQuest() != null);
				Assert.Equal(itemId, quests.CurrentLoginQuest().item_id);

				bool? redeemed = null;
				quests.RedeemQuest(itemId, (List<ItemVO> newBalance, QuestVO quest, bool success) => redeemed = success);
				GameSession.RunUntil(() => redeemed != null);

				Assert.False(redeemed);
				Assert.Equal(itemId, quests.CurrentLoginQuest().item_id);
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
				Assert.Equal(new[] { "ach_first_win" }, rewards.AvailableAchievements().Select(a => a.id));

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
		/// XP: the experience signal (as the end-turn and results screens dispatch it) grants the xp on the
		/// server; the user model takes the server's xp and, past the experience table's threshold, its new level,
		/// and the level's reward entry reaches the inventory cache.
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
				Assert.Single(game.Get<IInventoryService>().GetItemsByTemplateId("reward_level_up"));
			}
		}

		static string SeedQuest(GameSession game, string tag, string data)
		{
			JObject created = game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"" + tag + "\",\"tag_ids\":[\"" + tag + "\"],\"quantity\":1,\"data\":" + JsonConvert.ToString(data));
			return created["items"][0]["item_id"].ToString();
		}
	}
}
