/*
 * Leaves the current match using the results parameters. It applies any balance update and unloads
 * the match, optionally returning to the previous UI or loading another match. When the user won a
 * PVE match, it also starts a coroutine that adds the reward items to the inventory cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class ExitMatchCommand : Command
	{
		[Inject]
		public ResultsScreenSignalParams paramResults { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public UINavigationSignal uiNavigationSignal { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }

		public override void Execute()
		{
			if( paramResults.balanceUpdate != null )
			{
				updateBalanceSignal.Dispatch( paramResults.balanceUpdate, false );
			}

			currentMatchService.UnloadCurrentMatch(paramResults.returnToPreviousUI, paramResults.matchToLoadAfter);

			if( paramResults.match.vo.match_type == MatchType.PVE.id && paramResults.match.winnerId == userModel.id )
			{
				CoroutineUtil.StartCoroutine( PopulateReward() );
			}
		}

		private IEnumerator PopulateReward()
		{
			// Waits one frame, so the cache is filled after the unload started in Execute rather
			// than during it.
			yield return null;

			if (paramResults.inventoryItems != null)    // update inventory: send all to cache to display on item reward screen.
			{
			    List<ItemVO> itemsToAddToInventory = new List<ItemVO>();
			    foreach (ItemVO item in paramResults.inventoryItems)
			    {
			        // Entries whose item id is empty are left out of the cache.
			        if (item.item_id != string.Empty)
			        {
			            itemsToAddToInventory.Add(item);
			        }
			    }
				inventoryService.AddItemsToCache(itemsToAddToInventory);
			}
		}
	}
}
