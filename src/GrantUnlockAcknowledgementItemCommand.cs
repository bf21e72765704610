/*
 * Makes sure the player owns one feature-acknowledgement item. If the inventory already holds any
 * item with that tag, it returns without retaining. Otherwise it retains and asks the network
 * service to create one item with that tag. A success adds the returned items to the inventory
 * cache, and a failure shows an error. Release is called from onComplete.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class GrantUnlockAcknowledgementItemCommand : Command
	{
		[Inject]
		public INetworkService networkService { get; set; }
		
		[Inject]
		public IMessageService messageService { get; set; }
		
		[Inject]
		public IInventoryService inventoryService { get; set; }
		
		[Inject]
		public LoadSceneAdditiveSignal loadSceneAdditiveSignal { get; set; }
		
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }
		
		public override void Execute()
		{
			string tagId = InventoryCategory.FEATURE_ACKNOWLEDGEMENT.id;
			
			// The tag list is a single element, so any item carrying the acknowledgement tag
			// counts as already granted.
			if(inventoryService.GetItemsByTagId(new string[] { tagId }).Count > 0)
			{
				Logger.Log("FEATURE_ACKNOWLEDGEMENT item exists", GameLoggerLevel.FEATURE_UNLOCK);
				return;
			}
			
			// Retain comes after the ownership check, so the early return ends the command at
			// once.
			this.Retain();
			
			CreateItemRequestVO request = new CreateItemRequestVO(new List<string>() { tagId}, 1, string.Empty);
			request.onSuccess = delegate(ItemResponseVO response) {
				
				Logger.Log("FEATURE_ACKNOWLEDGEMENT item granted", GameLoggerLevel.FEATURE_UNLOCK);
				inventoryService.AddItemsToCache(response.items);

			};
			
			request.onFailure = delegate(ItemResponseVO response) {
				// A failure only shows an error; the command is not failed here.
				messageService.ShowError("Could not complete network call: " + response.error, true);
			};
			
			// Release sits in onComplete rather than in either outcome handler.
			request.onComplete = delegate(ItemResponseVO response) {
				this.Release();
			};
			
			networkService.ExecuteRequest<ItemResponseVO>(request);
		}
	}
}
