using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Runs coroutines for code that is not a MonoBehaviour (commands, services). They run on one
	/// host object, made on first use and kept across scene loads, so they outlive the caller.
	/// </summary>
	public static class CoroutineUtil
	{
		private static CoroutineHost host;

		/// <summary>
		/// The result can be yielded from another coroutine to wait for this one.
		/// </summary>
		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			// Made again if the host was destroyed, which also stopped its coroutines.
			if (host == null)
			{
				GameObject hostObject = new GameObject("CoroutineUtil");
				Object.DontDestroyOnLoad(hostObject);
				host = hostObject.AddComponent<CoroutineHost>();
			}
			return host.StartCoroutine(routine);
		}

		/// <summary>
		/// Component that only hosts the coroutines.
		/// </summary>
		private class CoroutineHost : MonoBehaviour
		{
		}
	}
}
