// Plain stand-in for Stan's Assets IOS Native's IOSDialog (global namespace): no native dialog here; the question is written to the log and, on the next frame, answered YES (its first button, as the game's own off-device path answers OK), calling OnComplete.
using System;
using UnityEngine;

public class IOSDialog
{
	/// <summary>Called with the button that closed the dialog.</summary>
	public Action<IOSDialogResult> OnComplete;

	private IOSDialog()
	{
	}

	public static IOSDialog Create(string title, string message, string yes, string no)
	{
		IOSDialog shown = new IOSDialog();
		Debug.Log("IOSDialog: " + title + ": " + message + " [" + yes + "] [" + no + "]: answered " + yes);
		NativeAnswerQueue.Post(delegate
		{
			if (shown.OnComplete != null)
			{
				shown.OnComplete(IOSDialogResult.YES);
			}
		});
		return shown;
	}
}
