// Plain stand-in helper for Stan's Assets Android/iOS Native and the Facebook SDK: the hidden component that hands the plug-ins' answers (billing, sign-in, push registration, message boxes, Facebook's login) to the game on the next frame, as the native side would answer later rather than inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class NativeAnswerQueue : MonoBehaviour
{
	private static readonly List<Action> pending = new List<Action>();
	private static NativeAnswerQueue host;

	/// <summary>Runs the answer during the next frame's Update, on the main thread.</summary>
	public static void Post(Action answer)
	{
		pending.Add(answer);
		if (host == null)
		{
			GameObject go = new GameObject("AndroidNativeAnswers");
			DontDestroyOnLoad(go);
			host = go.AddComponent<NativeAnswerQueue>();
		}
	}

	private void Update()
	{
		if (pending.Count == 0)
		{
			return;
		}
		Action[] batch = pending.ToArray();
		pending.Clear();
		foreach (Action answer in batch)
		{
			// One failing handler must not keep the other answers from arriving.
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	private void OnDestroy()
	{
		if (host == this)
		{
			host = null;
		}
	}
}
