/*
 * Logs each enable, disable and destroy lifecycle callback as it fires.
 */
using UnityEngine;

namespace RalveZa
{
	public class DebugMonoBehaviourMethods : MonoBehaviour {

		void OnEnable()
		{
			Debug.Log("OnEnable");
		}
		void OnDisable()
		{
			Debug.Log("OnDisable");
		}
		void OnDestroy()
		{
			Debug.Log("OnDestroy");
		}
	}
}
