/*
 * Trigger action that gives the user one tutorial keycard unless one is already held. It checks
 * the inventory for items tagged with the tutorial id, and logs and stops if any exist. Otherwise
 * it sends a create-item request tagged "keycard" and the tutorial id. It then yields each frame
 * until the success or failure callback clears the wait flag.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "GrantTutorialKeycard", "Grant tutorial keycard", "Inventory", "Grants a tutorial keycard to the user.", "Grand the user with ({0}) tutorial keycard." )]
	public class GrantTutorialKeycardTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public INetworkService networkService { get; set; }
		[Inject]
		public IMessageService messageService { get; set; }
		[Inject]
		public IInventoryService inventoryService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Tutorial ID" )]
		private string tutorialId
		{
			get{ return GetParamValue<string>( 0 ); }
		}
        #endregion //Params

        #region privates
        private bool waitingForServerResponse;
        #endregion

        public override IEnumerator Execute()
        {
            // Any item carrying the tutorial id tag counts, whether or not it is tagged as a
            // keycard.
            List<ItemVO> existingKeyCards = inventoryService.GetItemsByTagId( tutorialId );

            if( existingKeyCards.Count > 0 )
            {
                Logger.Log( string.Format( "Tutorial keycard '{0}' already exists.", tutorialId ) );
                yield break;
            }

            // Raised before the request is sent so that a synchronous callback still ends the wait
            // loop.
            waitingForServerResponse = true;
            // Quantity is fixed at 1, data is empty, and no template id is passed.
            var createItemRequest = new CreateItemRequestVO( new List<string>{ "keycard", tutorialId }, 1, string.Empty );

            createItemRequest.onSuccess = delegate(ItemResponseVO response)
            {
                // The returned items are added to the inventory service's cache; unlike the
                // general item grant, no purchase signal is dispatched.
                inventoryService.AddItemsToCache( response.items );
                waitingForServerResponse = false;
            };

            // Failure shows the error and clears waitingForServerResponse, so the loop below ends.
            createItemRequest.onFailure = delegate(ItemResponseVO response)
            {
                messageService.ShowError( "Could not complete network call: " + response.error );
                waitingForServerResponse = false;
            };

            networkService.ExecuteRequest( createItemRequest );

            while( waitingForServerResponse )
                yield return null;
        }
    }
}
