// Plain stand-in for Stan's Assets IOS Native's IOSMessage (global namespace): no native message box here; the message is written to the log and, on the next frame, closes as if its button were pressed, calling OnComplete.
using System;
using UnityEngine;

public class IOSMessage
{
	/// <summary>Called when the message is closed.</summary>
	public Action OnComplete;

	private IOSMessage()
	{
	}

	public static IOSMessage Create(string title, string message, string ok)
	{
		IOSMessage shown = new IOSMessage();
		Debug.Log("IOSMessage: " + title + ": " + message + " [" + ok + "]");
		NativeAnswerQueue.Post(delegate
		{
			if (shown.OnComplete != null)
			{
				shown.OnComplete();
			}
		});
		return shown;
	}
}
