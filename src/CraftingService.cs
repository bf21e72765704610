namespace RalveZa
{
	/// <summary>
	/// Sends fusions to the server ("fusionstart", "fusioncomplete") and keeps the inventory cache
	/// and the balance in step with what they consume and produce.
	/// </summary>
	public class CraftingService : ICraftingService
	{
		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		[Inject]
		public ReceivedCraftingResponseSignal receivedCraftingResponseSignal { get; set; }

		public void RequestFusionStart(FusionStartVO fusionStartVO, CraftingStartResponseHandler onStartResponseHandler)
		{
			FusionStartRequestVO requestVO = new FusionStartRequestVO(fusionStartVO);
			requestVO.onSuccess = (FusionResponseVO responseVO) =>
			{
				ApplyResponse(responseVO);
				if (onStartResponseHandler != null)
				{
					onStartResponseHandler(responseVO, true);
				}
			};
			requestVO.onFailure = (FusionResponseVO responseVO) =>
			{
				ShowFailure(responseVO);
				if (onStartResponseHandler != null)
				{
					onStartResponseHandler(responseVO, false);
				}
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Accepting the transaction takes its input items out of the inventory and puts its output
		/// items in; the other actions only change the transaction on the server.
		/// </summary>
		public void RequestFusionCompletion(FusionTransactionVO fusionTransaction, FusionTransactionAction action, CraftingCompleteResponseHandler onCompleteResponseHandler)
		{
			FusionCompleteRequestVO requestVO = new FusionCompleteRequestVO();
			requestVO.fusion_txn_id = fusionTransaction.fusion_txn_id;
			requestVO.action = action.id;
			// A redo is paid at the transaction's redo price.
			if (action == FusionTransactionAction.REDO)
			{
				requestVO.payment = fusionTransaction.redo_price;
			}

			requestVO.onSuccess = (FusionResponseVO responseVO) =>
			{
				if (action == FusionTransactionAction.ACCEPT && responseVO.fusion_txn != null)
				{
					inventoryService.UpdateInventoryFromFusion(responseVO.fusion_txn);
				}
				ApplyResponse(responseVO);
				if (onCompleteResponseHandler != null)
				{
					onCompleteResponseHandler(responseVO, true);
				}
			};
			requestVO.onFailure = (FusionResponseVO responseVO) =>
			{
				ShowFailure(responseVO);
				if (onCompleteResponseHandler != null)
				{
					onCompleteResponseHandler(responseVO, false);
				}
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Items the fusion changed go into the cache, the new balance goes out without animation,
		/// and listeners get the response.
		/// </summary>
		private void ApplyResponse(FusionResponseVO responseVO)
		{
			if (responseVO.updated_inventory_items != null)
			{
				inventoryService.AddItemsToCache(responseVO.updated_inventory_items);
			}
			if (responseVO.currency_balance != null)
			{
				updateBalanceSignal.Dispatch(responseVO.currency_balance, false);
			}
			receivedCraftingResponseSignal.Dispatch(responseVO);
		}

		private void ShowFailure(FusionResponseVO responseVO)
		{
			string errorMessage = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
			messageService.ShowError(errorMessage);
		}
	}
}
