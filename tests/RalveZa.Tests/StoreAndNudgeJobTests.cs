using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using RalveZa.StandIn;
using Xunit;

namespace RalveZa.Tests
{
	public class StoreAndNudgeJobTests
	{
		const string GEMS = "shop_hard_currency_small";

		/// <summary>
		/// An in-app purchase (a store product listed by IAPService after login): PurchaseCommand hands it to Google
		/// billing. Unpaid (the stand-in's billing is unavailable), no purchase is sent: the purchase completes as failed, nothing is
		/// granted, and the failure is the native message, not the game's. Paid, the Google receipt goes to the server's purchase, which refuses it
		/// (payment_unpaid): the game shows the server's error, completes the purchase as failed, grants nothing, and
		/// leaves the store purchase unconsumed, pending for IAPService's next start.
		/// </summary>
		[Fact]
		public void AnInAppPurchaseGrantsNothingWhenUnpaidOrWhenTheServerRefusesTheReceipt()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				GameSession.RunUntil(() => game.Get<IIAPService>().GetProductEntryIds().Contains(GEMS));
				IUserModel user = game.Get<IUserModel>();
				List<bool> completed = new List<bool>();
				game.Get<PurchaseCompleteSignal>().AddListener((items, success) => completed.Add(success && items == null));

				game.Get<PurchaseSignal>().Dispatch(GemsOffer());
				GameSession.RunUntil(() => completed.Count == 1);
				Assert.Equal(new[] { false }, completed);
				Assert.Null(Object.FindObjectOfType<MessageView>());

				AndroidInAppPurchaseManager.TestSetPurchase(GEMS);
				try
				{
					game.Get<PurchaseSignal>().Dispatch(GemsOffer());
					GameSession.RunUntil(() => completed.Count == 2);
					Assert.Equal(new[] { false, false }, completed);
					Assert.Contains("The receipt was not paid", Object.FindObjectOfType<MessageView>().messageLabel.localizedText);
					Assert.True(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(GEMS));
				}
				finally
				{
					// The store forgets the test's purchase, and its answer is taken here, not by a later test.
					AndroidInAppPurchaseManager.instance.consume(GEMS);
					int frames = 0;
					GameSession.RunUntil(() => ++frames > 5);
				}
				Assert.Equal(ServerStore.STARTING_HARD, user.hardBalance);
				Assert.Equal(ServerStore.STARTING_HARD, game.ServerBalance("currency_hard"));
			}
		}

		/// <summary>
		/// A nudge from the battles list's their-turn matches (NotificationService.SendNudgePushNotification): the
		/// server pushes the match to the opponent's device, and the list's handler gets the match with its nudge
		/// timer held back.
		/// </summary>
		[Fact]
		public void ANudgePushesToTheOpponentAndHoldsBackTheMatchsNudgeTimer()
		{
			using (GameSession game = new GameSession())
			{
				JObject opponent = Opponent(game);
				game.Request("registerdevice", "\"session_token\":\"" + opponent["session_token"] + "\",\"device_token\":\"opponent-push\",\"device_platform\":\"android\"");
				game.Request("creatematch", "\"session_token\":\"" + opponent["session_token"] + "\",\"match_type\":\"pvp\",\"map_id\":\"outpost\",\"opponent_id\":\"" + game.userId + "\"");
				game.Start();
				game.OpenHQ();
				IMatchService matches = game.Get<IMatchService>();
				GameSession.RunUntil(() => matches.PVPMatchesWithOpponentTurn().Count == 1);
				MatchVO match = matches.PVPMatchesWithOpponentTurn()[0];
				MatchVO nudged = null;

				game.Get<INotificationService>().SendNudgePushNotification(match.match_id, (vo, ok) => nudged = vo);
				GameSession.RunUntil(() => nudged != null);

				Assert.Same(match, nudged);
				Assert.Equal(long.MaxValue, match.nudge_timer);
				Assert.Equal(new[] { match.match_id }, SocialJobTests.Store(game).PlayerById(opponent["turbo_user_id"].ToString()).pushedMatchIds);
			}
		}

		/// <summary>A second player on the server: its login answer.</summary>
		static JObject Opponent(GameSession game)
		{
			return game.Request("login", "\"provider\":\"device\",\"access_token\":\"opponent-device\",\"cmds\":[\"allow-account-autocreate\"]");
		}

		/// <summary>The gems offer as the shop's currency page fills it: paid by the platform's store receipt.</summary>
		static PurchaseEntryData GemsOffer()
		{
			PurchaseEntryData offer = new PurchaseEntryData();
			offer.shopEntryId = GEMS;
			offer.payment.Add(CurrencyType.platformReceipt, 0);
			offer.productRecords.Add(new ProductRecordVO { id = "hard_currency_small", quantity = 100 });
			offer.quantity = 1;
			return offer;
		}
	}
}
