/*
 * Registers the device for push notifications through Google Cloud Messaging, then sends the
 * registration id to the game server. Execute attaches the registration listeners, starts
 * registration and retains the command. The success handler stores the token on the user model and
 * posts it. The request's success or failure callback then releases the command.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class RegisterDeviceCommand : Command
	{
		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IOperationExecutor executor { get; set; }

		[Inject]
		public IRemoteNotificationService remoteNotificationService { get; set; }

		[Inject]
		public PresentNotificationsSignal presentNotificationsSignal { get; set; }

		public override void Execute()
		{
			Logger.Log("RegisterDeviceCommand", GameLoggerLevel.PUSH_NOTIFICATIONS);
			// The listeners are attached before registration starts, so the reply has a handler
			// when it arrives.
			GoogleCloudMessageService.instance.addEventListener("cloud_message_service_registration_recived", OnAndroidRegistrationSuccess);
			GoogleCloudMessageService.instance.addEventListener("cloud_message_service_registration_failed", OnAndroidRegistrationFail);
			GoogleCloudMessageService.instance.InitPushNotifications();
			GoogleCloudMessageService.instance.RgisterDevice();
			// Retain keeps the command alive after Execute returns, until a network callback calls
			// Release.
			Retain();
		}

		private void OnAndroidRegistrationSuccess() {
			string deviceToken = GoogleCloudMessageService.instance.registrationId;
			Logger.Log("Device Token: " + deviceToken, GameLoggerLevel.PUSH_NOTIFICATIONS);
			userModel.deviceToken = deviceToken;
			RegisterDevice(deviceToken, "android");
		}

		private void OnAndroidRegistrationFail() {
			Logger.Log("Registration Fail", GameLoggerLevel.PUSH_NOTIFICATIONS);
		}

		private void RegisterDevice(string deviceToken, string platform)
		{
			// The platform name ("android") is passed as the request's url argument.
			string url = platform;

			RegisterDeviceRequestVO requestVO = new RegisterDeviceRequestVO(url, deviceToken);
			requestVO.onSuccess = delegate(RegisterDeviceResponseVO responseVO) {
				Logger.Log("RegisterDevice Success", GameLoggerLevel.PUSH_NOTIFICATIONS);
				Release ();
			};
			requestVO.onFailure = delegate(RegisterDeviceResponseVO responseVO) {
				// Prefers the server's return_info text and falls back to the error field.
				var errorMessage = (responseVO.return_info != null) ? responseVO.return_info : responseVO.error;
				messageService.ShowError(errorMessage, false);
				Release ();
			};
			networkService.ExecuteRequest<RegisterDeviceResponseVO>(requestVO);
			// The notifications signal goes out as soon as the request is sent, not after the
			// server answers.
			presentNotificationsSignal.Dispatch();
		}

	}
}
