// Plain stand-in for the Facebook SDK's FB (global namespace): sign-in is not rebuilt; Init calls back at once, nobody is ever logged in, and the first Login after Init answers with an error on the next frame (as the SDK answers once its dialog closes, never inside Login) so the game's logged-out path runs once; a later login (the game's retry) stays open, as a dialog nobody answers.
using System;
using UnityEngine;

public static class FB
{
	/// <summary>Always false: this stand-in never signs anybody in.</summary>
	public static bool IsLoggedIn
	{
		get { return false; }
	}

	/// <summary>Empty: no sign-in, so no token.</summary>
	public static string AccessToken
	{
		get { return string.Empty; }
	}

	/// <summary>Empty: no sign-in, so no user.</summary>
	public static string UserId
	{
		get { return string.Empty; }
	}

	/// <summary>Calls back at once: there is nothing to start.</summary>
	public static void Init(Action onInitComplete)
	{
		answered = false;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	private static bool answered;

	/// <summary>The first time after Init, answers on the next frame with a result carrying an error; IsLoggedIn stays false.</summary>
	public static void Login(string scope, Action<FBResult> callback)
	{
		if (answered)
		{
			Debug.Log("FB.Login(" + scope + "): plain stand-in, the login stays open: nobody signs in here");
			return;
		}
		Debug.Log("FB.Login(" + scope + "): plain stand-in, Facebook sign-in is not available here");
		answered = true;
		NativeAnswerQueue.Post(delegate
		{
			if (callback != null)
			{
				callback(new FBResult(string.Empty, "Not logged in: Facebook sign-in is not available here (no access token)"));
			}
		});
	}

	/// <summary>Nothing to do: nobody is logged in.</summary>
	public static void Logout()
	{
	}
}
