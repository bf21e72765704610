/*
 * Requests a player's profile through the network service and routes the result to the caller. On
 * success the response is first broadcast on ReceivedPlayerProfileResponseSignal and then handed
 * to the caller's handler with true. On failure an error is shown through the message service and
 * the handler gets null and false. The service's own listener, registered once injection is done,
 * only logs each broadcast response.
 */
using UnityEngine;
using RalveZa;



public class PlayerProfileService : IPlayerProfileService
{
    [Inject]
    public INetworkService networkService { get; set; }
    [Inject]
    public IMessageService messageService { get; set; }

    [Inject]
    public ReceivedPlayerProfileResponseSignal receivedPlayerProfileResponseSignal { get; set; }

    /// <summary>
    /// Runs after the injected properties are set, so the signal exists when the listener is added.
    /// </summary>
    [PostConstruct]
    private void PostConstruct()
    {
        RegisterListeners();
    }

    private void RegisterListeners()
    {
        receivedPlayerProfileResponseSignal.AddListener(OnReceivedProfileResponse);
    }

    private void OnReceivedProfileResponse(GetPlayerProfileResponseVO item)
    {
        Logger.Debug("Received profile response : " + item.ToString());
    }


    public void RequestPlayerProfile(string userId, PlayerProfileResponseHandler onStartResponseHandler)
    {
        Logger.Debug("Asking for profile for user id : " + userId);
        GetPlayerProfileRequestVO requestVO = new GetPlayerProfileRequestVO (userId);
        requestVO.onSuccess = delegate (GetPlayerProfileResponseVO responseVO)
        {
            receivedPlayerProfileResponseSignal.Dispatch(responseVO);
            onStartResponseHandler(responseVO, true);
        };

        requestVO.onFailure = delegate (GetPlayerProfileResponseVO responseVO)
        {

            // The error text is built from the response's return info, error and method fields.
            string errorKey = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
            messageService.ShowError(errorKey, true);
            onStartResponseHandler(null, false);
        };

        networkService.ExecuteRequest(requestVO);
    }
}
