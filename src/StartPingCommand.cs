/*
 * Starts a ping request that the network service repeats every 10 seconds.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class StartPingCommand : Command
	{
		[Inject]
		public INetworkService networkService { get; set; }

		public override void Execute()
		{
			PingRequestVO requestVO = new PingRequestVO();
			requestVO.onSuccess = OnSuccess;
			networkService.ExecuteRequestOnRepeat<PingResponseVO>(requestVO, 10f, true);
		}

		/// <summary>
		/// The success handler is empty, so ping replies are received but not acted on.
		/// </summary>
		private void OnSuccess(PingResponseVO pingResponseVo)
		{
		}
	}
}
