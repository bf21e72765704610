/*
 * Sends an activate-item request with both callbacks attached. On success, the returned items go
 * to the accelerator service before the caller's handler gets the response and true. On failure,
 * an error built from the response's return info, error and method is shown, and the handler gets
 * null and false.
 */
namespace RalveZa
{
	public class ActivateService : IActivateService
	{
		[Inject]
		public INetworkService 					networkService 						{ get; set; }
		[Inject]
		public IInventoryService				inventoryService					{ get; set; }
		[Inject]
		public IMessageService					messageService						{ get; set; }
		[Inject]
		public IAcceleratorService				acceleratorService					{ get; set; }

		[Inject]
		public UpdateAcceleratorSignal			updateAcceleratorSignal				{ get; set; }

		public ActivateService ()
		{
		}

		public void RequestActivateItem(string itemId, ActivateResponseHandler onActivateResponseHandler)
		{
			var requestVO = new ActivateItemRequestVO(itemId);
			requestVO.onSuccess = ((ItemResponseVO responseVO) =>
			{
				acceleratorService.AddAccelerators(responseVO.items);
				onActivateResponseHandler(responseVO, true);
			});
			requestVO.onFailure = ((ItemResponseVO responseVO) =>
			{
				var error = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
				messageService.ShowError(error, true);

				onActivateResponseHandler(null, false);
			});
			networkService.ExecuteRequest(requestVO);
		}
	}
}
