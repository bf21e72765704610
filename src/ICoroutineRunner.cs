/*
 * Exposes a StartCoroutine matching MonoBehaviour's, so callers can run coroutines through any
 * implementer.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	public interface ICoroutineRunner
	{
		Coroutine StartCoroutine(IEnumerator routine);
	}
}
