/*
 * Debug button that resets the first-time user experience by deleting the FTUE keycard item. A
 * click queries items carrying Ftue.ftueKeycardTag and, on success, deletes the first one found.
 * It then shows a localized completion or error message.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DebugResetFtueView : View
	{
		private InputDetectable input;
		
		[Inject]
		public IMessageService messageService { get; set; }
		[Inject]
		public INetworkService networkService { get; set; }

		protected override void Awake()
		{
			base.Awake();
			input = GetComponent<InputDetectable>();
		}

		protected override void Start()
		{
			base.Start();
			input.inputClickSignal.AddListener(OnButtonClicked);
		}

		protected override void OnDestroy()
		{
			input.inputClickSignal.RemoveListener(OnButtonClicked);
			base.OnDestroy();
		}

		private void OnButtonClicked(InputDetectable inputDetectable)
		{
			List<string> tagCriteria = new List<string>()
			{
				Ftue.ftueKeycardTag
			};

			// Only the tag criterion is supplied; the two leading arguments are left null.
			GetItemRequestVO requestVO = new GetItemRequestVO(null, null, tagCriteria);

			requestVO.onSuccess = (ItemResponseVO response) => 
			{
				// Only the first matching item is deleted; if there is none, the reset reports
				// FTUE_RESET_ERROR instead.
				ItemVO ftueKeycard = response.items.FirstOrDefault();
				if (ftueKeycard != null)
				{
					DeleteItemRequestVO deleteRequestVO = new DeleteItemRequestVO(ftueKeycard.item_id);
					deleteRequestVO.onSuccess = (ItemResponseVO deleteResponse) => 
					{
						string message = Localization.Get("FTUE_RESET_COMPLETE");
						messageService.ShowMessage(message);
					};
					deleteRequestVO.onFailure = (ItemResponseVO deleteResponse) => 
					{
						messageService.ShowError(deleteResponse.return_info);
					};
					networkService.ExecuteRequest(deleteRequestVO);
				}
				else
				{
					string message = Localization.Get("FTUE_RESET_ERROR"); 
					messageService.ShowMessage(message);
				}
			};

			// A failed lookup shows the response's return_info text as an error.
			requestVO.onFailure = (ItemResponseVO response) =>
			{
				messageService.ShowError(response.return_info);
			};

			networkService.ExecuteRequest(requestVO);
		}
	}
}
