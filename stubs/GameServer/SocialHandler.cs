// A plain stand-in of the game's server: the player-to-player methods (getplayerprofile, getleaderboard,
// getfriends, pns).
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Profiles, the experience leaderboard and friends come from the store's players.
	/// </summary>
	public class SocialHandler
	{
		private readonly ServerStore store;

		public SocialHandler(ServerStore store)
		{
			this.store = store;
		}

		public NetworkResponseVO GetPlayerProfile(ServerRequest request, ServerPlayer player)
		{
			ServerPlayer target = store.PlayerById(request.String("target_turbo_user_id"));
			if (target == null)
			{
				return ServerRequest.Fail(new GetPlayerProfileResponseVO(), "player_not_found", "No player " + request.String("target_turbo_user_id"));
			}

			GetPlayerProfileResponseVO response = new GetPlayerProfileResponseVO();
			response.target_turbo_user_id = target.id;
			response.target_level = (int)target.level;
			return response;
		}

		/// <summary>
		/// Players ranked by experience. Scope "friends" keeps the player and its friends;
		/// "myrank" starts the page at the player's own rank. offset_index and count page the
		/// list (count 0: all of it).
		/// </summary>
		public NetworkResponseVO GetLeaderboard(ServerRequest request, ServerPlayer player)
		{
			List<string> scope = request.Strings("scope");
			List<ServerPlayer> ranked = store.players
				.Where(p => !scope.Contains(LeaderboardScopeId.FRIENDS.id) || p == player || player.friendIds.Contains(p.id))
				.OrderByDescending(p => p.xp).ThenBy(p => p.name).ToList();

			int offset = (int)request.Long("offset_index");
			if (scope.Contains(LeaderboardScopeId.MY_RANK.id))
			{
				offset = ranked.IndexOf(player);
			}
			offset = System.Math.Max(0, System.Math.Min(offset, ranked.Count));
			int count = (int)request.Long("count");

			GetLeaderboardResponseVO response = new GetLeaderboardResponseVO();
			response.offset_index = offset;
			response.total_size = ranked.Count;
			response.scores = ranked.Skip(offset).Take(count > 0 ? count : ranked.Count).Select(Score).ToList();
			return response;
		}

		public NetworkResponseVO GetFriends(ServerRequest request, ServerPlayer player)
		{
			GetFriendsResponseVO response = new GetFriendsResponseVO();
			response.friends = player.friendIds.Select(store.PlayerById).Where(friend => friend != null).Select(Friend).ToList();
			return response;
		}

		/// <summary>
		/// Nudges the other players of a match; a player without a registered device is skipped.
		/// </summary>
		public NetworkResponseVO SendPushNotification(ServerRequest request, ServerPlayer player)
		{
			MatchVO match;
			if (!store.matches.TryGetValue(request.String("match_id") ?? string.Empty, out match) || !match.players.Any(seat => seat.id == player.id))
			{
				return ServerRequest.Fail(new SendPushNotificationResponseVO(), "match_not_found", "No match " + request.String("match_id"));
			}
			foreach (PlayerVO seat in match.players.Where(seat => seat.id != player.id))
			{
				ServerPlayer other = store.PlayerById(seat.id);
				if (other != null && other.devices.Count > 0)
				{
					other.pushedMatchIds.Add(match.match_id);
				}
			}
			return new SendPushNotificationResponseVO();
		}

		#region Private
		private static ScoreVO Score(ServerPlayer player)
		{
			ScoreVO score = new ScoreVO();
			score.turbo_user_id = player.id;
			score.name = player.name;
			score.photo_url = player.photoUrl;
			score.score = (int)player.xp;
			score.items = player.items.Where(item => item.tag_ids.Contains(InventoryCategory.ALLIANCE.id)).ToList();
			return score;
		}

		private static FriendVO Friend(ServerPlayer friend)
		{
			FriendVO vo = new FriendVO();
			vo.turbo_user_id = friend.id;
			vo.name = friend.name;
			vo.photo_url = friend.photoUrl;
			return vo;
		}
		#endregion
	}
}
