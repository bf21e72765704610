/*
 * Trigger action that asks the server to create items in the user's inventory and waits for the
 * reply. Execute builds a create-item request from the comma-separated tags, the quantity, and the
 * optional data and template id. It attaches success and failure callbacks, sends the request
 * through the network service, and yields each frame until either callback clears the wait flag.
 * Success announces the items through the purchase-complete signal; failure shows an error
 * message.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "GrantItem", "Grant item", "Inventory", "Grants an item to the user's inventory.", "Grant ({2}) item(s) of ({0}) with tags ({1}) and data ({3})." )]
	public class GrantItemTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public INetworkService networkService { get; set; }
		[Inject]
		public IMessageService messageService { get; set; }
		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "(Optional) Template ID" )]
		private string templateId
		{
			get{ return GetParamValue<string>( 0 ); }
		}

		[TriggerParam( 1, "Tags (comma-separated)" )]
		private string tags
		{
			get{ return GetParamValue<string>( 1 ); }
		}

		[TriggerParam( 2, "Quantity" )]
		private int quantity
		{
			get{ return GetParamValue<int>( 2 ); }
		}
		
		[TriggerParam( 3, "(Optional) Data" )]
		private string data
		{
			get{ return GetParamValue<string>( 3 ); }
		}
        #endregion //Params

        #region privates
        /// <summary>
        /// Shared between Execute and the two request callbacks; it is true while a request is
        /// outstanding.
        /// </summary>
        private bool waitingForServerResponse;
        #endregion

        public override IEnumerator Execute()
		{
            // Set before the request is sent, so a callback that fires synchronously still ends
            // the wait.
            waitingForServerResponse = true;
            // Split only cuts at commas and does not trim, so the tags "a, b" become "a" and " b",
            // and a string with no comma becomes a one-element list.
            var createItemRequest = new CreateItemRequestVO( new List<string>( tags.Split( new [] { ',' } ) ), quantity, data, templateId );

            // Success and failure both clear the wait flag.
            createItemRequest.onSuccess = delegate(ItemResponseVO response)
            {
                purchaseCompleteSignal.Dispatch( response.items, true );
                waitingForServerResponse = false;
            };

            // The wait flag is cleared after a failure, so the loop below exits after an
            // error.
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
