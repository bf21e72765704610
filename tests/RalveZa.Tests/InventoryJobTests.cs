using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalveZa.Tests
{
	public class InventoryJobTests
	{
		/// <summary>
		/// A player who owns the level 1 HQ and the level 0 grunt upgrades the grunt, as the unit upgrades screen does.
		/// With 100 soft currency (the new account's 500 less four capsules) the 150 it costs cannot be paid: the
		/// server refuses, UnitUpgradedSignal reports the grunt as not upgraded and the balance and level stay. With 900
		/// more the server takes the cost and grants the level 1 grunt, the balance shown drops to 850 and the grunt's
		/// current level is 1.
		/// </summary>
		[Fact]
		public void AnUpgradeIsRefusedUntilTheBalancePaysItsCostAndThenRaisesTheLevel()
		{
			using (GameSession game = new GameSession())
			{
				Seed(game, "building_hq_1", 1);
				Seed(game, "unit_grunt_0", 1);
				Spend(game, 4);
				game.Start();
				game.OpenHQ();
				IEntityUpgradeService upgrades = game.Get<IEntityUpgradeService>();
				GameSession.RunUntil(() => upgrades.GetCurrentUpgradeLevelUnitVOForClass("HQ") != null && upgrades.GetCurrentUpgradeLevelUnitVOForClass("GRUNT") != null);
				List<string> upgraded = new List<string>();
				game.Get<UnitUpgradedSignal>().AddListener((unit, success) => upgraded.Add(unit.id + ":" + success));

				Assert.False(Upgrade(upgrades, "unit_grunt_1"));
				Assert.Equal(new[] { "unit_grunt_1:False" }, upgraded);
				Assert.Equal(100, game.Get<IUserModel>().softBalance);
				Assert.Equal(0, upgrades.GetCurrentUpgradeLevelUnitVOForClass("GRUNT").upgrade_level);

				Seed(game, "currency_soft", 900);
				Assert.True(Upgrade(upgrades, "unit_grunt_1"));
				Assert.Equal(new[] { "unit_grunt_1:False", "unit_grunt_1:True" }, upgraded);
				Assert.Equal(850, game.Get<IUserModel>().softBalance);
				Assert.Equal(1, upgrades.GetCurrentUpgradeLevelUnitVOForClass("GRUNT").upgrade_level);
				Assert.Contains("unit_grunt_1", game.ServerItems("unit_data").Select(item => (string)item["template_id"]));
			}
		}

		/// <summary>
		/// The unit upgrades screen, from HQ's button: the barracks tab's card shows the owned level 0 grunt and its
		/// upgrade's price. With 100 soft currency the confirmed upgrade (150) is refused before any request: the
		/// shop opens, and the server's balance and grunt stay. With 500 bought for 10 hard currency on the shop's
		/// currency page, back on the screen the confirmed upgrade is paid: the server takes 150 and grants the
		/// level 1 grunt, and the card and the balance shown follow.
		/// </summary>
		[Fact]
		public void TheUnitUpgradesScreenRefusesAnUpgradeTheBalanceCannotPayAndPaysOneItCan()
		{
			using (GameSession game = new GameSession())
			{
				Spend(game, 4);
				game.Start();
				UINavigationController navigation = game.OpenHQ();
				IUserModel user = game.Get<IUserModel>();
				GameSession.Click("unitUpgradesButton");
				GameSession.Click("action");
				GameSession.Click("action");
				GameSession.RunUntil(() => navigation.TopViewMeta().name == "shop");
				Assert.Equal(100, game.ServerBalance("currency_soft"));
				Assert.DoesNotContain("unit_grunt_1", game.ServerItems("unit_data").Select(item => (string)item["template_id"]));

				GameSession.Click("currencyTab");
				GameSession.Click("buy 2");
				GameSession.RunUntil(() => user.softBalance == 600 && navigation.TopViewMeta().name == "rewards");
				foreach (string back in new[] { "shop", "unitinventory" })
				{
					// The back key, once the screen has settled as a player's would.
					int frames = 0;
					GameSession.RunUntil(() => ++frames > 15);
					HostInput.Run("key Escape", System.IO.TextWriter.Null);
					GameSession.RunUntil(() => navigation.TopViewMeta().name == back);
				}
				GameSession.Click("action");
				GameSession.Click("action");
				GameSession.RunUntil(() => user.softBalance == 450);

				Assert.Equal(450, game.ServerBalance("currency_soft"));
				Assert.Contains("unit_grunt_1", game.ServerItems("unit_data").Select(item => (string)item["template_id"]));
				Assert.Equal(1, UnityEngine.Object.FindObjectOfType<UnitUpgradesUnitContainerView>().associatedUnit.upgrade_level);
			}
		}

		/// <summary>Requests the upgrade and runs frames until the server's answer: whether it was made.</summary>
		static bool Upgrade(IEntityUpgradeService upgrades, string upgradeId)
		{
			bool? answered = null;
			upgrades.RequestUpgrade(new UpgradeEntryData { upgrade_id = upgradeId }, (response, success) => answered = success);
			GameSession.RunUntil(() => answered != null);
			return answered.Value;
		}

		/// <summary>
		/// A new account's army line item has no data: the game fills it on the server with the default line (the last
		/// owned skin of each class: the desert grunt, which the account owns too).
		/// Choosing another owned grunt skin loads the line, changes it and saves it, and the server's item then holds
		/// the new choice with the rest of the line unchanged.
		/// </summary>
		[Fact]
		public void TheArmyLineIsFilledWithTheDefaultAndASavedChoiceReachesTheServer()
		{
			using (GameSession game = new GameSession())
			{
				Seed(game, "grunt_desert", 1);
				game.Start();
				game.OpenHQ();
				IArmyLineSaveManager manager = game.Get<IArmyLineSaveManager>();
				GameSession.RunUntil(() => ServerArmyLine(game) != null);
				Assert.Contains("GRUNT:grunt_desert,", ServerArmyLine(game));
				Assert.Contains("TANK:tank_military,", ServerArmyLine(game));

				ArmyLine line = manager.LoadArmyLine();
				line.AddUnitSkinId("GRUNT", "grunt_military");
				manager.SaveArmyLine(line);
				GameSession.RunUntil(() => ServerArmyLine(game).Contains("GRUNT:grunt_military,"));

				Assert.Contains("TANK:tank_military,", ServerArmyLine(game));
				Assert.Equal("grunt_military", manager.LoadArmyLine().UnitForClass("GRUNT"));
			}
		}

		/// <summary>
		/// An owned soft currency accelerator (25 % for an hour) is activated as the boost shop does: the server
		/// turns it into a booster ending an hour from now, and the game's boosts then hold a 25 % soft currency
		/// modifier with about an hour left; a turn's soft currency reward then comes with the boost on top.
		/// </summary>
		[Fact]
		public void ActivatingAnAcceleratorStartsASoftCurrencyBoostPaidOnTurnRewards()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				game.OpenHQ();
				JObject created = game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"currency_accelerator_credits\",\"quantity\":3600,\"data\":\"25\"");
				string itemId = (string)created["items"][0]["item_id"];
				IAcceleratorService boosts = game.Get<IAcceleratorService>();
				Assert.False(boosts.IsActive(EAcceleratorType.SoftCurrency));
				bool? answered = null;

				game.Get<IActivateService>().RequestActivateItem(itemId, (response, success) => answered = success);
				GameSession.RunUntil(() => answered != null);

				Assert.True(answered);
				Assert.Equal(0.25f, boosts.GetModifier(EAcceleratorType.SoftCurrency), 3);
				Assert.InRange(boosts.GetLongestTimeLeft(EAcceleratorType.SoftCurrency), 3590000, 3610000);
				JToken booster = game.ServerItems("currency_booster_item").Single();
				Assert.Equal(itemId, (string)booster["item_id"]);

				// A turn's soft currency reward is then paid with the boost's quarter on top.
				IMatchPlayRewardService rewards = game.Get<IMatchPlayRewardService>();
				int amount = rewards.CalculateCurrencyReward(new MatchVO { turns = 3 });
				long balance = game.ServerBalance("currency_soft");
				rewards.RequestCurrentReward();
				GameSession.RunUntil(() => game.ServerBalance("currency_soft") == balance + amount + (int)(0.25f * amount));
			}
		}

		/// <summary>Gives the account an item on the server.</summary>
		internal static void Seed(GameSession game, string templateId, int quantity)
		{
			game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"" + templateId + "\",\"quantity\":" + quantity);
		}

		/// <summary>Spends the account's soft currency on the server: capsules of 100 each, bought as another client would.</summary>
		static void Spend(GameSession game, int capsules)
		{
			game.Request("purchase", "\"session_token\":\"" + game.sessionToken + "\",\"shop_entry_id\":\"shop_gacha_basic\",\"quantity\":" + capsules + ",\"payment\":{\"currency_soft\":\"" + 100 * capsules + "\"}");
		}

		/// <summary>The army line the server holds for the account.</summary>
		internal static string ServerArmyLine(GameSession game)
		{
			return (string)game.ServerItems("army_line").Single()["data"];
		}
	}
}
