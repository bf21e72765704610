// Plain stand-in for Stan's Assets Android Native's AndroidDialog (global namespace): no native dialog here; the question is written to the log and, on the next frame, answered YES (its first button, as the game's own off-device path answers OK), calling OnComplete.
using System;
using UnityEngine;

public class AndroidDialog
{
	/// <summary>Called with the button that closed the dialog.</summary>
	public Action<AndroidDialogResult> OnComplete;

	private AndroidDialog()
	{
	}

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		AndroidDialog shown = new AndroidDialog();
		Debug.Log("AndroidDialog: " + title + ": " + message + " [" + yes + "] [" + no + "]: answered " + yes);
		NativeAnswerQueue.Post(delegate
		{
			if (shown.OnComplete != null)
			{
				shown.OnComplete(AndroidDialogResult.YES);
			}
		});
		return shown;
	}
}
