// Plain stand-in for Stan's Assets Android Native's GooglePlayConnection (global namespace): Google Play sign-in is not rebuilt; connect() answers on the next frame that Google Play services are missing (ActionConnectionResultReceived) and then dispatches "player_disconnected".
using System;
using UnityEngine;

public class GooglePlayConnection
{
	/// <summary>The connection result code that connect() answers: Google Play services are not on this machine.</summary>
	private const int SERVICE_MISSING = 1;

	private static GooglePlayConnection instanceValue;

	private readonly NamedListeners listeners = new NamedListeners();

	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	private GooglePlayConnection()
	{
	}

	public static GooglePlayConnection instance
	{
		get
		{
			if (instanceValue == null)
			{
				instanceValue = new GooglePlayConnection();
			}
			return instanceValue;
		}
	}

	/// <summary>Listens to "player_connected" (never sent here) or "player_disconnected".</summary>
	public void addEventListener(string eventName, Action handler)
	{
		listeners.Add(eventName, handler);
	}

	public void connect()
	{
		NativeAnswerQueue.Post(delegate
		{
			Debug.Log("GooglePlayConnection: not connected (plain stand-in: no Google Play services here)");
			if (ActionConnectionResultReceived != null)
			{
				ActionConnectionResultReceived(new GooglePlayConnectionResult(SERVICE_MISSING));
			}
			listeners.Dispatch("player_disconnected");
		});
	}
}
