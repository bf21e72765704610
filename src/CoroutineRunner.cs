using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Injectable form of CoroutineUtil: runs coroutines for services and commands on the shared
	/// host object that survives scene loads.
	/// </summary>
	public class CoroutineRunner : ICoroutineRunner
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return CoroutineUtil.StartCoroutine(routine);
		}
	}
}
