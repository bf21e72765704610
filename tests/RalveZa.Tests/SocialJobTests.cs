using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class SocialJobTests
	{
		/// <summary>
		/// Leaderboard and friends: after login the game fetches the global and the friends leaderboards, each ranked
		/// by experience with the player marked in it, and the friends list asked for by BattleCreation holds the
		/// player's friends only.
		/// </summary>
		[Fact]
		public void TheLeaderboardsRankByExperienceAndTheFriendsListHoldsTheFriends()
		{
			using (GameSession game = new GameSession())
			{
				string rival = Player(game, "rival-device", "Rival", 500);
				string stranger = Player(game, "stranger-device", "Stranger", 300);
				game.Request("grantxp", "\"session_token\":\"" + game.sessionToken + "\",\"amount\":100");
				Store(game).PlayerById(game.userId).friendIds.Add(rival);
				game.Start();
				game.OpenHQ();

				LeaderboardService leaderboards = (LeaderboardService)game.Get<ILeaderboardService>();
				GameSession.RunUntil(() => leaderboards.ContainsPlayer(LeaderboardType.LEADERBOARD_GLOBAL) && leaderboards.ContainsPlayer(LeaderboardType.LEADERBOARD_FRIENDS));
				Assert.Equal(new[] { rival, stranger, game.userId }, Ranked(leaderboards.GetCachedLeaderboard(LeaderboardType.LEADERBOARD_GLOBAL)));
				Assert.Equal(new[] { rival, game.userId }, Ranked(leaderboards.GetCachedLeaderboard(LeaderboardType.LEADERBOARD_FRIENDS)));

				List<FriendVO> friends = null;
				game.Get<IFriendsService>().RequestFriends((list, success) => friends = success ? list : new List<FriendVO>());
				GameSession.RunUntil(() => friends != null);
				Assert.Equal(new[] { "Rival" }, friends.Select(friend => friend.name));
			}
		}

		/// <summary>
		/// Notifications: a quest_updated notification item put on the server is picked up by the poll, dispatched
		/// to the game as a quest update and then deleted on the server.
		/// </summary>
		[Fact]
		public void APolledNotificationIsDispatchedAndDeletedOnTheServer()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				List<string> quests = null;
				game.Get<NotificationServiceSignal>().AddListener((type, ids) =>
				{
					if (type == NotificationType.QUESTS)
						quests = ids;
				});
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"notification\",\"quest_updated\"],\"data\":\"quest-1\"");

				GameSession.RunUntil(() => quests != null && game.ServerItems("notification").Count == 0);
				Assert.Equal(new[] { "quest-1" }, quests);
			}
		}

		/// <summary>
		/// Feature-unlock acknowledgement: after login the player holds one feature_acknowledgement item on the
		/// server, created by the login when it had none.
		/// </summary>
		[Fact]
		public void LoginGrantsOneFeatureAcknowledgementItem()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				GameSession.RunUntil(() => game.ServerItems("feature_acknowledgement").Count == 1);
				Assert.Single(game.Get<IInventoryService>().GetItemsByTagId(new[] { "feature_acknowledgement" }));
			}
		}

		/// <summary>
		/// Feature locks: at level 1 the leaderboard's HQ button is behind its lock, which tells the level of the
		/// experience data that unlocks it, and takes no tap. Once the account reaches that level the server's
		/// features item has the tag: at the next start the button is unlocked, and its tap acknowledges the unlock
		/// on the feature_acknowledgement item, so the start after shows it without the lock.
		/// </summary>
		[Fact]
		public void TheLeaderboardButtonIsLockedUntilItsLevelAndItsUnlockIsAcknowledged()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				LockedButtonView lockView = null;
				GameSession.RunUntil(() => (lockView = Object.FindObjectOfType<LockedButtonView>()) != null);
				Assert.Equal("3", lockView.tooltipLevelLabel.localizedText);
				Assert.False(GameObject.Find("leaderboardsButton").GetComponent<BoxCollider>().enabled);

				game.Request("grantxp", "\"session_token\":\"" + game.sessionToken + "\",\"amount\":250");
				game.Restart();
				GameSession.Click("leaderboardsButton");
				GameSession.RunUntil(() => game.ServerItems("feature_acknowledgement")[0]["tag_ids"].Any(tag => tag.ToString() == "leaderboard"));

				game.Restart();
				GameSession.RunUntil(() => Object.FindObjectOfType<FeatureLockView>() != null);
				GameObject anchor = GameObject.Find("leaderboardsButton").GetComponent<TurboButtonStates>().lockedOverlayAnchor;
				GameSession.RunUntil(() => !anchor.activeSelf);
				Assert.True(GameObject.Find("leaderboardsButton").GetComponent<BoxCollider>().enabled);
			}
		}

		#region Helpers
		static string Player(GameSession game, string device, string name, int xp)
		{
			JObject login = game.Request("login", "\"provider\":\"device\",\"access_token\":\"" + device + "\",\"name\":\"" + name + "\",\"cmds\":[\"allow-account-autocreate\"]");
			game.Request("grantxp", "\"session_token\":\"" + login["session_token"] + "\",\"amount\":" + xp);
			return login["turbo_user_id"].ToString();
		}

		/// <summary>The server's store, to seed friends, which no request method sets, and to read the pushes it sent.</summary>
		internal static ServerStore Store(GameSession game)
		{
			return (ServerStore)typeof(GameServer).GetField("store", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.server);
		}

		/// <summary>The players' ids by rank, the player being marked as on the board.</summary>
		static string[] Ranked(LeaderboardModel model)
		{
			Assert.True(model.containsUser);
			return model.scores.Select(pair => pair.Value.turbo_user_id).ToArray();
		}

		#endregion
	}
}
