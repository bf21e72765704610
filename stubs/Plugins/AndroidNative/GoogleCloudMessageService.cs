// Plain stand-in for Stan's Assets Android Native's GoogleCloudMessageService (global namespace): push notifications are not rebuilt; RgisterDevice() answers on the next frame with "cloud_message_service_registration_failed" and registrationId stays empty.
using System;
using UnityEngine;

public class GoogleCloudMessageService
{
	private static GoogleCloudMessageService instanceValue;

	private readonly NamedListeners listeners = new NamedListeners();

	private GoogleCloudMessageService()
	{
	}

	public static GoogleCloudMessageService instance
	{
		get
		{
			if (instanceValue == null)
			{
				instanceValue = new GoogleCloudMessageService();
			}
			return instanceValue;
		}
	}

	/// <summary>Empty: the device is never registered here.</summary>
	public string registrationId
	{
		get { return string.Empty; }
	}

	/// <summary>Listens to "cloud_message_service_registration_recived" (never sent here) or "cloud_message_service_registration_failed".</summary>
	public void addEventListener(string eventName, Action handler)
	{
		listeners.Add(eventName, handler);
	}

	public void InitPushNotifications()
	{
	}

	public void RgisterDevice()
	{
		NativeAnswerQueue.Post(delegate
		{
			Debug.Log("GoogleCloudMessageService: registration failed (plain stand-in: no push service here)");
			listeners.Dispatch("cloud_message_service_registration_failed");
		});
	}
}
