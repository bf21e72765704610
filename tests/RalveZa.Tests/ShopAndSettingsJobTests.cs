using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using RalveZa.StandIn;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class ShopAndSettingsJobTests
	{
		/// <summary>
		/// A shop purchase paid in hard currency, through the shop: the top bar's shop button opens it on the currency
		/// page, which lists the server's product entries with their prices, and the buy button of the small pile of
		/// credits (10 hard) runs PurchaseCommand, which checks the balance and sends the purchase; the server takes the price
		/// and grants the product, the rewards window lists it, and the game's balance and the server's show it.
		/// </summary>
		[Fact]
		public void AHardCurrencyPurchaseSpendsThePriceAndGrantsTheProduct()
		{
			using (GameSession game = new GameSession())
			{
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"currency_hard\"],\"quantity\":50");
				game.Start();
				game.OpenHQ();
				IUserModel user = game.Get<IUserModel>();
				Assert.Equal(ServerStore.STARTING_HARD + 50, user.hardBalance);
				long soft = user.softBalance;

				GameSession.Click("shopButton");
				// The rows by amount: 100 gems (store price), 500 credits (10 gems), 2,500 credits (45 gems).
				GameSession.Click("buy 2");
				GameSession.RunUntil(() => UINavigationController.ViewByName("rewards").view != null && UINavigationController.ViewByName("rewards").view.gameObject.activeInHierarchy);

				Assert.Equal(ServerStore.STARTING_HARD + 40, user.hardBalance);
				Assert.Equal(soft + 500, user.softBalance);
				Assert.Equal(ServerStore.STARTING_HARD + 40, game.ServerBalance("currency_hard"));
				Assert.Equal(soft + 500, game.ServerBalance("currency_soft"));
			}
		}

		/// <summary>
		/// A purchase the balance cannot cover is not sent: the boost page's 7-day accelerator costs 20 hard, and with
		/// the 10 left of the new account's 30 after one bought, PurchaseCommand turns the shop to its currency page
		/// instead; the balances stay as they were.
		/// </summary>
		[Fact]
		public void APurchaseBeyondTheBalanceOpensTheShopOnItsCurrencyPage()
		{
			using (GameSession game = new GameSession())
			{
				game.Request("purchase", "\"session_token\":\"" + game.sessionToken + "\",\"shop_entry_id\":\"boost_currency_50p_7d_shop\",\"payment\":{\"currency_hard\":\"20\"}");
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				IUserModel user = game.Get<IUserModel>();
				long soft = user.softBalance;
				Assert.Equal(ServerStore.STARTING_HARD - 20, user.hardBalance);

				GameSession.Click("shopButton");
				ShopMenuView shop = navigation.TopView().GetComponent<ShopMenuView>();
				GameSession.Click("boostTab");
				GameSession.Click("buy 1");
				GameSession.RunUntil(() => shop.currencyPage.activeSelf);

				Assert.Equal("shop", navigation.TopViewMeta().name);
				Assert.False(shop.boostPage.activeSelf);
				Assert.Equal(soft, game.ServerBalance("currency_soft"));
				Assert.Equal(ServerStore.STARTING_HARD - 20, game.ServerBalance("currency_hard"));
			}
		}

		/// <summary>
		/// A boost bought on the shop's boost page, opened a second time, for 20 hard currency: the page lists its three
		/// credit packs between the two accelerators (7 days first, 1 day last), the server grants the 7-day accelerator
		/// with its boost, the page's mediator activates it, and the game's boosts then hold the 50 % soft currency
		/// modifier for 7 days.
		/// </summary>
		[Fact]
		public void ABoostBoughtInTheShopIsActivated()
		{
			using (GameSession game = new GameSession())
			{
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"currency_hard\"],\"quantity\":50");
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				IAcceleratorService boosts = game.Get<IAcceleratorService>();

				GameSession.Click("shopButton");
				ShopMenuView shop = navigation.TopView().GetComponent<ShopMenuView>();
				GameSession.Click("boostTab");
				GameSession.Click("featuredTab");
				GameSession.Click("boostTab");
				GameSession.Click("buy 1");
				Assert.Equal(5, shop.boostPage.GetComponentsInChildren<ShopCurrencyCellView>().Length);
				GameSession.RunUntil(() => boosts.IsActive(EAcceleratorType.SoftCurrency));

				Assert.Equal(0.5f, boosts.GetModifier(EAcceleratorType.SoftCurrency), 3);
				Assert.InRange(boosts.GetLongestTimeLeft(EAcceleratorType.SoftCurrency), 7 * 86400000L - 10000, 7 * 86400000L + 10000);
				Assert.Equal(ServerStore.STARTING_HARD + 30, game.ServerBalance("currency_hard"));
				Assert.Single(game.ServerItems("currency_booster_item"));
			}
		}

		/// <summary>
		/// A capsule bought on the gacha page for 100 soft currency: the purchase is paid from the balance, and the
		/// page sends the gacha request for the bought capsule, which the server opens (the capsule goes).
		/// </summary>
		[Fact]
		public void ACapsuleBoughtOnTheGachaPageIsOpened()
		{
			using (GameSession game = new GameSession())
			{
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"currency_soft\"],\"quantity\":100");
				game.Start();
				game.OpenHQ();
				int bought = 0;
				game.Get<PurchaseCompleteSignal>().AddListener((items, success) => bought++);

				GameSession.Click("shopButton");
				GameSession.Click("gachaTab");
				GameSession.Click("buy");
				GameSession.RunUntil(() => bought == 1 && game.ServerItems("gacha").Count == 0);

				Assert.InRange(game.ServerBalance("currency_soft"), ServerStore.STARTING_SOFT, ServerStore.STARTING_SOFT + 2);
			}
		}

		/// <summary>
		/// The gacha reveal through its screen: the bought capsule's reveal is pushed over the gacha page with the UI
		/// scene's capsule, a pull down on it (typed `drag`) past a tenth of the screen opens the capsule, and its rewards show.
		/// </summary>
		[Fact]
		public void APullOnTheGachaRevealOpensTheCapsule()
		{
			using (GameSession game = new GameSession())
			{
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"tag_ids\":[\"currency_soft\"],\"quantity\":100");
				game.Start();
				game.OpenHQ();
				GameSession.Click("shopButton");
				GameSession.Click("gachaTab");
				GameSession.Click("buy");
				GachaRevealView reveal = null;
				GameSession.RunUntil(() => (reveal = Object.FindObjectOfType<GachaRevealView>()) != null);
				Assert.False(reveal.capsuleAnimView.openParticleEffect.gameObject.activeSelf);

				GameSession.RunUntil(() => HostInput.Run("drag pull 0 -100", System.IO.TextWriter.Null));

				Assert.True(reveal.capsuleAnimView.openParticleEffect.gameObject.activeSelf);
				// Once open (its controller's open state ends), the reveal hands the rewards to their popup; ok closes it.
				GameSession.RunUntil(() => Object.FindObjectOfType<MultipleRewardsView>() != null && Object.FindObjectOfType<GachaRevealView>() == null);
				GameSession.Click("ok");
				GameSession.RunUntil(() => Object.FindObjectOfType<MultipleRewardsView>() == null);
			}
		}

		/// <summary>
		/// A support ticket from the settings: CSSignal (bound in the UI context) runs SendCustomerSupportCommand, which
		/// sends the ticket to the server (cs) and calls the settings back once it is accepted.
		/// </summary>
		[Fact]
		public void ASupportTicketIsSentAndTheSettingsAreCalledBackOnceAccepted()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				CSSignal cs = ((MVCSContext)Object.FindObjectOfType<UISceneRoot>().context).injectionBinder.GetInstance<CSSignal>();

				int sent = 0;
				cs.Dispatch(new CSSignalParams(() => sent++, "The map does not load"));
				GameSession.RunUntil(() => sent == 1);
			}
		}

		/// <summary>
		/// The end of the tutorial: CompleteFtueSignal runs CompleteFtueCommand, which grants the player the FTUE
		/// keycard on the server (createitem keycard+ftue), then unloads the match and, the FTUE flow ending, takes
		/// the player to the UI scene's HQ.
		/// </summary>
		[Fact]
		public void CompletingTheFtueGrantsTheKeycardAndReturnsToHQ()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				Assert.Empty(game.ServerItems("keycard"));
				List<string> loaded = new List<string>();
				System.Action<string, bool> onLoaded = (level, additive) => loaded.Add(level);
				EngineLoop.sceneLoaded += onLoaded;
				int toUI = 0;
				game.Get<GoToUISceneSignal>().AddListener(() => toUI++);
				Ftue.isFtueFlow = true;

				game.Get<CompleteFtueSignal>().Dispatch();
				GameSession.RunUntil(() => toUI == 1);
				EngineLoop.sceneLoaded -= onLoaded;

				Assert.False(Ftue.isFtueFlow);
				Assert.Equal(new[] { GameScene.EMPTY.id }, loaded);
				Assert.Contains("ftue", game.ServerItems("keycard").Single()["tag_ids"].Select(tag => tag.ToString()));
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters");
			}
		}

		/// <summary>
		/// The start of the tutorial: StartFtueSignal (what the FTUE intro dispatches) fires the global trigger loaded
		/// at start (trigger/ftue_start), whose actions set the FTUE flow and create and load the tutorial mission:
		/// the server holds a PVE match of that mission, and it becomes the match being loaded.
		/// </summary>
		[Fact]
		public void StartingTheFtueCreatesAndLoadsTheTutorialMission()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				ICurrentMatchService current = game.Get<ICurrentMatchService>();

				game.Get<StartFtueSignal>().Dispatch();
				GameSession.RunUntil(() => current.currentMatch != null);

				Assert.True(Ftue.isFtueFlow);
				JObject match = (JObject)game.Request("getmatch", "\"session_token\":\"" + game.sessionToken + "\",\"match_id\":[\"" + current.currentMatch.id + "\"]")["matches"][0];
				Assert.Equal(MatchType.PVE.id, (string)match["match_type"]);
				Assert.Equal("mission_outpost", (string)match["match_template_id"]);
			}
		}

		/// <summary>
		/// The match's graphics options, through the debug match's pause menu: its graphics button opens the panel,
		/// whose battery save and low resolution switches go through GraphicsOptionsService and are saved in
		/// PlayerPrefs (the frame rate capped at 30, the screen halved). Quitting to HQ from the pause menu resets
		/// them without forgetting them, and the next match applies the saved ones again.
		/// </summary>
		[Fact]
		public void GraphicsOptionsAreSavedResetOnLeavingAMatchAndAppliedToTheNext()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				int width = Screen.width;
				StartDebugMatch();

				GameSession.Click("PauseButton");
				GameSession.Click("GraphicsButton");
				GameSession.Click("batterySave");
				GameSession.Click("lowRes");
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key));
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_LOW_RES.key));
				Assert.Equal(30, Application.targetFrameRate);
				Assert.Equal(width / 2, Screen.width);

				GameSession.Click("dismissButton");
				GameSession.Click("PauseButton");
				GameSession.Click("QuitToHQButton");
				GameSession.Click("yesButton");
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "headquarters" && !UINavigationController.ViewByName("matchhud").view.gameObject.activeInHierarchy);
				Assert.Equal(60, Application.targetFrameRate);
				Assert.Equal(width, Screen.width);
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key));

				StartDebugMatch();
				Assert.Equal(30, Application.targetFrameRate);
				Assert.Equal(width / 2, Screen.width);
			}
		}

		/// <summary>The battles menu's debug match, loaded to the player's turn.</summary>
		static void StartDebugMatch()
		{
			GameSession.Click("battlesButton");
			GameSession.Click("MissionDebugButton");
			BattleFlowMediator flow = null;
			GameSession.RunUntil(() => (flow = Object.FindObjectOfType<BattleFlowMediator>()) != null && flow.battleFlowStateMachine != null && flow.battleFlowStateMachine.currentState is BattleFlowPlayerTurnState);
		}
	}
}
