/*
 * Posts a customer-support request with the title and details taken from the signal parameters. On
 * success it calls the caller's onSCSend callback. On failure it shows the server's message,
 * preferring return_info over error.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendCustomerSupportCommand : Command
	{
		[Inject]
		public IMessageService messageService {get; set;}

		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public CSSignalParams cmdParams { get; set; }

		public override void Execute()
		{
			SendCustomerSupportRequestVO requestVO = new SendCustomerSupportRequestVO();
			requestVO.ticket_title = cmdParams.ticketTitle;
			requestVO.ticket_details = cmdParams.ticketDetails;

			requestVO.onSuccess = delegate(SendCustomerSupportResponseVO responseVO) {
				cmdParams.onSCSend();
			};

			requestVO.onFailure = delegate(SendCustomerSupportResponseVO responseVO) {
				string customErrorMessage = (responseVO.return_info != null) ? responseVO.return_info : responseVO.error;
				messageService.ShowError(customErrorMessage, true);
			};

			// The request carries both callbacks, so either one runs after Execute has already
			// returned.
			networkService.ExecuteRequest<SendCustomerSupportResponseVO>(requestVO);
		}
	}
}
