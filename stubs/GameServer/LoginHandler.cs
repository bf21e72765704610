// A plain stand-in of the game's server: the login method.
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// login: provider "session" logs in with a token this server issued; any other provider
	/// (device, dev, googleplay, gamecenter, facebook) with its access token, creating the player
	/// when the cmds allow account autocreation; "associate-provider" adds the identity to the
	/// player of the session. Answers as TurboLoggedInState and PostLoginCommand read it.
	/// </summary>
	public class LoginHandler
	{
		private readonly ServerStore store;

		public LoginHandler(ServerStore store)
		{
			this.store = store;
		}

		public NetworkResponseVO Login(ServerRequest request, ServerPlayer sessionPlayer)
		{
			string provider = request.String("provider");
			string accessToken = request.String("access_token");
			List<string> cmds = request.Strings("cmds");

			if (string.IsNullOrEmpty(provider) || string.IsNullOrEmpty(accessToken))
			{
				return ServerRequest.Fail(new LoginResponseVO(), "invalid_credentials", "provider and access_token are required");
			}

			ServerPlayer player;
			if (provider == TurboAuthProvider.SESSION.id)
			{
				player = store.PlayerByToken(accessToken);
				if (player == null)
				{
					return ServerRequest.Fail(new LoginResponseVO(), "invalid_session", "Invalid session");
				}
			}
			else
			{
				string identity = provider + ":" + accessToken;
				player = store.PlayerByIdentity(identity);
				if (cmds.Contains(LoginRequestVO.CMD_ASSOCIATE_PROVIDER))
				{
					if (sessionPlayer == null)
					{
						return ServerRequest.Fail(new LoginResponseVO(), "invalid_session", "Associating a provider needs a session");
					}
					if (player != null && player != sessionPlayer)
					{
						return ServerRequest.Fail(new LoginResponseVO(), "account_already_associated", "This " + provider + " account belongs to another player");
					}
					player = sessionPlayer;
					if (!player.identities.Contains(identity))
					{
						player.identities.Add(identity);
					}
				}
				else if (player == null)
				{
					if (!cmds.Contains(LoginRequestVO.CMD_ALLOW_ACCOUNT_AUTOCREATE))
					{
						return ServerRequest.Fail(new LoginResponseVO(), "account_not_found", "No account for this " + provider + " login");
					}
					player = store.CreatePlayer(request.String("name"));
					player.photoUrl = request.String("photo_url");
					player.identities.Add(identity);
				}
				player.sessionToken = ServerStore.NewId();
			}

			return Response(player, request.Strings("return_items_tag_ids"));
		}

		#region Private
		private LoginResponseVO Response(ServerPlayer player, List<string> returnItemsTagIds)
		{
			LoginResponseVO response = new LoginResponseVO();
			response.turbo_user_id = player.id;
			response.session_token = player.sessionToken;
			response.name = player.name;
			response.photo_url = player.photoUrl;
			response.xp = player.xp;
			response.level = player.level;
			response.server_time = ServerStore.Now();
			response.currency_balance = store.CurrencyBalance(player);
			response.items = player.items.Where(item => item.tag_ids.Any(returnItemsTagIds.Contains)).ToList();
			return response;
		}
		#endregion
	}
}
