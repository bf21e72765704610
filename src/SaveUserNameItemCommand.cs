/*
 * Stores the first inventory item tagged with the turbo-username category on the user model, and
 * leaves the model unchanged when no such item exists.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SaveUserNameItemCommand : Command
	{
		[Inject]
		public INetworkService networkService { get; set;}

		[Inject]
		public IMessageService  messageService { get; set;}

		[Inject]
		public IInventoryService inventoryService { get; set;}

		[Inject]
		public IUserModel userModel { get; set; }

		public override void Execute ()
		{
			string tagId = InventoryCategory.NAME_TURBO_USERNAME.id;

			// Name item was not found, but it not necessary that this will happen
			if (inventoryService.GetItemsByTagId (tagId).Count == 0) {
				Logger.Log ("NAME_TURBO_USERNAME item does not exists", GameLoggerLevel.UI);
				return;
			}

			// The lookup runs a second time here; when several items match, the one at index 0 is
			// stored.
			userModel.turboUserNameItem = inventoryService.GetItemsByTagId (tagId) [0];
		}
	}
}
