// Plain stand-in helper for the Facebook SDK: the hidden component that hands the SDK's answers to the game on the next frame, as the SDK's own object calls back later rather than inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class FBAnswer : MonoBehaviour
{
	private static readonly List<Action> pending = new List<Action>();
	private static FBAnswer host;

	public static void Post(Action answer)
	{
		pending.Add(answer);
		if (host == null)
		{
			GameObject go = new GameObject("FacebookAnswers");
			DontDestroyOnLoad(go);
			host = go.AddComponent<FBAnswer>();
		}
	}

	private void Update()
	{
		Action[] batch = pending.ToArray();
		pending.Clear();
		foreach (Action answer in batch)
		{
			answer();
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
