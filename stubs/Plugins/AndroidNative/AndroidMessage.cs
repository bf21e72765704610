// Plain stand-in for Stan's Assets Android Native's AndroidMessage (global namespace): no native message box here; the message is written to the log and, on the next frame, closes as if its button were pressed, calling OnComplete.
using System;
using UnityEngine;

public class AndroidMessage
{
	/// <summary>Called when the message is closed.</summary>
	public Action OnComplete;

	private AndroidMessage()
	{
	}

	public static AndroidMessage Create(string title, string message)
	{
		return Create(title, message, "Ok");
	}

	public static AndroidMessage Create(string title, string message, string ok)
	{
		AndroidMessage shown = new AndroidMessage();
		Debug.Log("AndroidMessage: " + title + ": " + message + " [" + ok + "]");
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
