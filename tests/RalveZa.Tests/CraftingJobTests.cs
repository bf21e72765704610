using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RalveZa.StandIn;
using Xunit;

namespace RalveZa.Tests
{
	public class CraftingJobTests
	{
		/// <summary>
		/// The inventory and crafting debug view, placed under the UI scene's root as the scene held it, reads the
		/// attachment inventory, starts a research fusion of the flamethrower and the shotgun (no target item), starts
		/// a development fusion of the shotgun into the flamethrower, then accepts the research fusion. Each start
		/// takes its 80 soft currency on the server and in the balance shown; accepting takes both input items away
		/// on the server and in the inventory cache and puts the fused output item in both (InventoryService files it
		/// among the attachments).
		/// </summary>
		[Fact]
		public void TheDebugViewsFusionsArePaidAndTheAcceptedResearchReplacesItsInputsWithItsOutput()
		{
			using (GameSession game = new GameSession())
			{
				string flamethrower = Seed(game, "arm_flamethrower_g1_r1");
				string shotgun = Seed(game, "arm_shotgun_g1_r1");
				game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"currency_soft\",\"quantity\":200");
				game.Start();
				game.OpenHQ();
				List<FusionResponseVO> responses = new List<FusionResponseVO>();
				game.Get<ReceivedCraftingResponseSignal>().AddListener(responses.Add);

				GameSession.Child(Object.FindObjectOfType<UISceneRoot>().gameObject, "TestInventoryAndCrafting").AddComponent<TestInventoryAndCrafting>();
				GameSession.RunUntil(() => responses.Any(response => response.fusion_txn.status == FusionTransactionAction.ACCEPT.id));

				Assert.Equal(new[] { FusionType.RESEARCH.id, FusionType.DEVELOPMENT.id, FusionType.RESEARCH.id }, responses.Select(response => response.fusion_txn.fusion_type));
				FusionTransactionVO research = responses[2].fusion_txn;
				Assert.Equal(new[] { flamethrower, shotgun }, research.input_item_ids);
				string output = research.output_items.Single().item_id;
				Assert.Equal(ServerStore.STARTING_SOFT + 40, game.ServerBalance("currency_soft"));
				Assert.Equal(ServerStore.STARTING_SOFT + 40, game.Get<IUserModel>().softBalance);
				Assert.Empty(game.ServerItems("attachment"));
				Assert.Equal("arm_flamethrower_g1_r1", (string)game.ServerItem(output)["template_id"]);
				IInventoryService inventory = game.Get<IInventoryService>();
				Assert.Null(inventory.GetItemByItemId(flamethrower));
				Assert.Null(inventory.GetItemByItemId(shotgun));
				Assert.Equal("arm_flamethrower_g1_r1", inventory.GetItemByItemId(output).template_id);
			}
		}

		/// <summary>
		/// A research fusion the balance cannot pay (80 more than the new account's), started as the debug view starts
		/// one: the server refuses it, the handler hears the failure, and the balance and both input items stay on the
		/// server.
		/// </summary>
		[Fact]
		public void AFusionTheBalanceCannotPayIsRefusedAndTakesNothing()
		{
			using (GameSession game = new GameSession())
			{
				string flamethrower = Seed(game, "arm_flamethrower_g1_r1");
				string shotgun = Seed(game, "arm_shotgun_g1_r1");
				game.Start();
				game.OpenHQ();
				bool? success = null;
				FusionStartVO fusion = new FusionStartVO { inputItemIds = new List<string> { flamethrower, shotgun }, fusionType = FusionType.RESEARCH, action = FusionTransactionAction.EXECUTE, payment = new Dictionary<string, int> { { "currency_soft", (int)ServerStore.STARTING_SOFT + 80 } } };
				game.Get<ICraftingService>().RequestFusionStart(fusion, (response, ok) => success = ok);
				GameSession.RunUntil(() => success != null);

				Assert.False(success.Value);
				Assert.Equal(ServerStore.STARTING_SOFT, game.ServerBalance("currency_soft"));
				Assert.Equal(ServerStore.STARTING_SOFT, game.Get<IUserModel>().softBalance);
				Assert.Equal(2, game.ServerItems("attachment").Count);
			}
		}

		/// <summary>An attachment item of the template on the server; its item id.</summary>
		static string Seed(GameSession game, string templateId)
		{
			return (string)game.Request("createitem", "\"session_token\":\"" + game.sessionToken + "\",\"template_id\":\"" + templateId + "\",\"tag_ids\":[\"attachment\"],\"quantity\":1")["items"][0]["item_id"];
		}
	}
}
