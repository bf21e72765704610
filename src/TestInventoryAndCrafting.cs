/*
 * Runs inventory and crafting service calls as a chain of test phases, logging each response.
 * Start launches a coroutine that waits five seconds before phase 0 requests attachment inventory.
 * Each phase's callback calls PhaseDone, which marks the phase, advances the shared phase counter
 * and starts the next phase. Phase 1 starts a research fusion and phase 2 a development fusion,
 * both built from the received inventory. Phase 3 then requests completion of the transaction
 * stored in phase 1, so the phases depend on running in this order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class TestInventoryAndCrafting : View
	{
		const int NUM_TEST_PHASES = 4;

		int phase;
		/// <summary>
		/// Indexed by phase; the coroutine polls the entry for the current phase.
		/// </summary>
		bool[] phaseDone = new bool[NUM_TEST_PHASES];

		List<ItemVO> inventoryItems;
		FusionTransactionVO lastResearchFusionTransaction;

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public ICraftingService craftingService { get; set; }

		protected override void Start ()
		{
			base.Start();

			inventoryItems = new List<ItemVO>();

			Debug.Log("Going to run some test cases for inventory / crafting");

			StartCoroutine(RunTestCases());
		}

		IEnumerator RunTestCases()
		{
			//Wait till we are finished with initialization to run test cases
			yield return new WaitForSeconds(5);

			Debug.Log("Starting to run test cases");

			// Only phase 0 is started here; the callbacks start later phases, and the loop below
			// checks once per frame while the current phase is unfinished.
			StartTestPhase(0);
			//Wait till all the test phases have completed
			while (phase < NUM_TEST_PHASES && !phaseDone[phase])
			{
				//Wait one frame
				yield return null;
			}
			
			Debug.Log("Done running test cases");

		}

		/// <summary>
		/// The parameter shadows the phase field; a value outside 0 to 3 matches no case and starts
		/// nothing.
		/// </summary>
		void StartTestPhase(int phase)
		{
			Debug.Log("Starting test phase : " + phase);

			switch (phase)
			{
				case 0:
					TestInventoryRequest();
				break;

				case 1:
					TestResearchCraftingRequest();
				break;

				case 2:
					TestDevelopmentCraftingRequest();
				break;

				case 3:
					TestResearchCraftingCompletionRequest();
				break;
			}
		}

		void PhaseDone()
		{
			Debug.Log("Phase done : " + phase);

			phaseDone[phase] = true;

			//Go to next phase
			phase++;

			// phase was incremented first, so this starts the following phase; for example,
			// finishing phase 2 starts phase 3.
			StartTestPhase(phase);	
		}

		void TestInventoryRequest()
		{
			inventoryService.RequestInventory(InventoryCategory.ATTACHMENT, OnInventoryItemsReceived, true);
		}

		/// <summary>
		/// Stores the list for the fusion requests of phases 1 and 2, then advances even when
		/// success is false.
		/// </summary>
		void OnInventoryItemsReceived(List<ItemVO> items, bool success)
		{
			Debug.Log("Test manager got some items back " + items.Count + " : " + success);

			inventoryItems = items;

			PhaseDone();
		}

		void TestResearchCraftingRequest()
		{
			FusionStartVO fusionStart = GetFusionFromInventory(FusionType.RESEARCH);

			craftingService.RequestFusionStart(fusionStart, OnResearchItemsReceived);
		}

		/// <summary>
		/// Takes the flamethrower item first and the shotgun item second. For development, the
		/// first becomes the target and only the rest are inputs; research sends both as inputs.
		/// The later assignment sets fusionType to the passed type in both cases.
		/// </summary>
		FusionStartVO GetFusionFromInventory(FusionType fusionType)
		{
			//Pick a couple items if they exist
			List<ItemVO> fusionItems = new List<ItemVO>();

			fusionItems.Add(inventoryItems.Find(item => item.template_id == "arm_flamethrower_g1_r1"));
			fusionItems.Add(inventoryItems.Find(item => item.template_id == "arm_shotgun_g1_r1"));
			
			Debug.Log("Research items sanity check");
			foreach(ItemVO item in fusionItems)
			{
				Debug.Log(item.ToString());
			}

            FusionStartVO fusionStart = new FusionStartVO();
			int itemStartIndex = 0;

			//Special case for dev crafting, target item must point to the first item we pass in
			if (fusionType.id == FusionType.DEVELOPMENT.id)
			{
				fusionStart.targetItemId = fusionItems[0].item_id;
				itemStartIndex = 1;
				fusionStart.fusionType = FusionType.DEVELOPMENT;
			}

			//Pass in the rest of the items
			fusionStart.inputItemIds = new List<string>();
			// Starts at 1 for development so the target item is not also sent as an input.
			for (int i = itemStartIndex; i < fusionItems.Count; i++)
			{
				fusionStart.inputItemIds.Add(fusionItems[i].item_id);
			}

			//Make sure we're doing the right thing here.
			fusionStart.fusionType = fusionType;
			fusionStart.action = FusionTransactionAction.EXECUTE;

			//Set up our payment.
			fusionStart.payment = new Dictionary<string, int>();
			// A fixed payment of 80 under the currency_soft key.
			fusionStart.payment.Add("currency_soft", 80);

			return fusionStart;
		}

		/// <summary>
		/// Keeps the returned transaction for phase 3, and advances whether or not a response
		/// arrived.
		/// </summary>
		void OnResearchItemsReceived(FusionResponseVO item, bool success)
		{
			Debug.Log("Research test got something back : " + item + " : " + success);
			if (item != null) 
			{
				Debug.Log("See : " + item.ToString() + " : " + item.fusion_txn.fusion_txn_id);
				lastResearchFusionTransaction = item.fusion_txn;
			}
			else
			{
				Debug.LogError("Null item returned");
			}

			PhaseDone();
		}

		void TestResearchCraftingCompletionRequest()
		{
			Debug.Log("Requesting completion of research crafting : " + lastResearchFusionTransaction.fusion_txn_id);

			craftingService.RequestFusionCompletion(lastResearchFusionTransaction, FusionTransactionAction.ACCEPT, OnCompletionReceived);
		}

		/// <summary>
		/// Ends the chain: it logs the output item count but does not call PhaseDone.
		/// </summary>
		void OnCompletionReceived(FusionResponseVO item, bool success)
		{
			Debug.Log("Research Completion test got something back : " + item + " : " + success);
			
			FusionTransactionVO fusedItems = item.fusion_txn;
			if (fusedItems == null)
			{
				Debug.LogError("fusion transaction null");
				return;
			}
			List<ItemVO> fusedList = fusedItems.output_items;
			if (fusedList == null)
			{
				Debug.LogError("items output null");
				return;
			}
			Debug.Log("See : " + fusedList.Count + " num items");
		}

		void TestDevelopmentCraftingRequest()
		{
			FusionStartVO fusionStart = GetFusionFromInventory(FusionType.DEVELOPMENT);

			craftingService.RequestFusionStart(fusionStart, OnDevelopmentItemsReceived);
		}

		void OnDevelopmentItemsReceived(FusionResponseVO item, bool success)
		{
			Debug.Log("Development test got something back : " + item + " : " + success);
			if (item != null) 
			{
				Debug.Log("See : " + item.ToString() + " : " + item.fusion_txn.fusion_txn_id);
			}
			else
			{
				Debug.LogError("Null item returned");
			}
			PhaseDone();
		}
	}
}
