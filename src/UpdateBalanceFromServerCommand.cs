/*
 * Requests the current currency balance from the server. On success with a non-empty item list, it
 * dispatches UpdateBalanceSignal with the items and false. A failure is only logged, and the
 * command does not wait for the response.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace RalveZa {
	public class UpdateBalanceFromServerCommand : Command {
		/// <summary>
		/// The one request tag sent with each balance request, shared by every instance.
		/// </summary>
		private static List<string> currencyBallanceCmd = new List<string>(new string[] { "currency-balance" });

	    [Inject]
        public INetworkService networkService { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

        public override void Execute() {
			GetItemRequestVO request = new GetItemRequestVO(null, null, null, null, currencyBallanceCmd);
			request.onSuccess = delegate(ItemResponseVO responseVO) {
				if(responseVO.items != null && responseVO.items.Count > 0) {
					updateBalanceSignal.Dispatch(responseVO.items, false);
				}	
			};
			request.onFailure = delegate(ItemResponseVO responseVO) {
				Logger.Error("ERROR: Could not UpdateBalanceFromServer!");
			};
			networkService.ExecuteRequest(request);
        }
    }
}
