using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class ShopAndSettingsJobTests
	{
		/// <summary>
		/// A shop purchase paid in hard currency: the buy button's PurchaseSignal runs PurchaseCommand, which checks
		/// the balance and sends the purchase to the server; the server takes the price and grants the product, and
		/// the game's balance, the rewards handed to the button and the server's balance all show it.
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
				Assert.Equal(50, user.hardBalance);
				long soft = user.softBalance;

				Rewards rewards = new Rewards();
				game.Get<PurchaseSignal>().Dispatch(SoftCurrencyOffer(rewards));
				GameSession.RunUntil(() => rewards.received.Count > 0);

				Assert.Equal(40, user.hardBalance);
				Assert.Equal(soft + 500, user.softBalance);
				Assert.Equal(500, rewards.received.Sum(reward => reward.Value));
				Assert.Equal(40, game.ServerBalance("currency_hard"));
				Assert.Equal(soft + 500, game.ServerBalance("currency_soft"));
			}
		}

		/// <summary>
		/// A purchase the balance cannot cover is not sent: PurchaseCommand opens the shop on its currency page
		/// instead, and the balances stay as they were.
		/// </summary>
		[Fact]
		public void APurchaseBeyondTheBalanceOpensTheShopOnItsCurrencyPage()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				ShopMenuView shop = AddShop();
				IUserModel user = game.Get<IUserModel>();
				long soft = user.softBalance;
				Assert.Equal(0, user.hardBalance);

				game.Get<PurchaseSignal>().Dispatch(SoftCurrencyOffer(new Rewards()));
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "shop");
				int frames = 0;
				GameSession.RunUntil(() => ++frames > 10);

				Assert.NotNull(shop.GetComponent<ShopMenuMediator>());
				Assert.True(shop.currencyPage.activeSelf);
				Assert.False(shop.featuredPage.activeSelf);
				Assert.Equal(soft, game.ServerBalance("currency_soft"));
				Assert.Equal(0, game.ServerBalance("currency_hard"));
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
		/// The match's graphics options, which the match settings panel switches through GraphicsOptionsService and
		/// saves in PlayerPrefs: battery save caps the frame rate at 30 and low resolution halves the screen. Leaving
		/// a match resets them without forgetting them, and the next match applies the saved ones again.
		/// </summary>
		[Fact]
		public void GraphicsOptionsAreSavedResetOnLeavingAMatchAndAppliedToTheNext()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				IGraphicsOptionsService graphics = game.Get<IGraphicsOptionsService>();
				int width = Screen.width;

				graphics.SetBatterySave(true, true);
				graphics.SetLowRes(true, true);
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key));
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_LOW_RES.key));
				Assert.Equal(30, Application.targetFrameRate);
				Assert.Equal(width / 2, Screen.width);

				graphics.ResetAllSettings();
				Assert.Equal(60, Application.targetFrameRate);
				Assert.Equal(width, Screen.width);
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key));

				graphics.ApplyCurrentlySavedSettings();
				Assert.Equal(30, Application.targetFrameRate);
				Assert.Equal(width / 2, Screen.width);

				graphics.SetBatterySave(false, true);
				graphics.SetLowRes(false, true);
				Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsInt.GFX_BATTERY_SAVE.key));
				Assert.Equal(width, Screen.width);
			}
		}

		/// <summary>
		/// The shop modal as the UI scene's view mappings held it: a view with its four pages, tabs and close button.
		/// </summary>
		static ShopMenuView AddShop()
		{
			GameObject scene = Object.FindObjectOfType<UISceneView>().gameObject;
			GameObject shop = new GameObject("shop");
			shop.SetActive(false);
			shop.transform.SetParent(scene.transform, false);
			ShopMenuView view = shop.AddComponent<ShopMenuView>();
			view.featuredPage = GameSession.Child(shop, "featured");
			view.currencyPage = GameSession.Child(shop, "currency");
			view.boostPage = GameSession.Child(shop, "boost");
			view.gachaPage = GameSession.Child(shop, "gacha");
			view.featuredTab = GameSession.Child(shop, "featuredTab").AddComponent<InputDetectable>();
			view.currencyTab = GameSession.Child(shop, "currencyTab").AddComponent<InputDetectable>();
			view.boostTab = GameSession.Child(shop, "boostTab").AddComponent<InputDetectable>();
			view.gachaTab = GameSession.Child(shop, "gachaTab").AddComponent<InputDetectable>();
			view.closeButton = GameSession.Child(shop, "close").AddComponent<InputDetectable>();
			UINavigationController.viewMappingsDictionary.Add("shop", new UIViewControllerMetaData { name = "shop", route = "app://shop", view = shop.transform });
			return view;
		}

		static PurchaseEntryData SoftCurrencyOffer(IRewardsHandler rewards)
		{
			// As BuyButtonConfigCommand fills it from the store's shop_soft_currency_small entry.
			PurchaseEntryData offer = new PurchaseEntryData();
			offer.shopEntryId = "shop_soft_currency_small";
			offer.payment.Add(CurrencyType.CURRENCY_HARD, 10);
			offer.productRecords.Add(new ProductRecordVO { id = "soft_currency_small", quantity = 500 });
			offer.quantity = 1;
			offer.rewardsHandler = rewards;
			return offer;
		}

		class Rewards : IRewardsHandler
		{
			public readonly List<KeyValuePair<string, long>> received = new List<KeyValuePair<string, long>>();

			public void HandleRewards(string itemId, long itemQuantity)
			{
				received.Add(new KeyValuePair<string, long>(itemId, itemQuantity));
			}
		}
	}
}
