using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// A loot crate on the map: it drops in, idles until collected, and plays its pickup.
	/// </summary>
	public class LootPickupView : MonoBehaviour
	{
		public const string START_STATE = "start";
		public const string IDLE_STATE = "idle";
		public const string PICKUP_STATE = "pickup";

		public IEnumerator PlayStartAnimationCoroutine()
		{
			yield return StartCoroutine(PlayStateCoroutine(START_STATE));
		}

		/// <summary>
		/// The idle loops, so this only starts it.
		/// </summary>
		public IEnumerator PlayIdleAnimationCoroutine()
		{
			Animator animator = GetComponent<Animator>();
			if (animator != null)
			{
				animator.Play(IDLE_STATE, 0, 0);
			}
			yield break;
		}

		public IEnumerator PlayPickupAnimationCoroutine()
		{
			yield return StartCoroutine(PlayStateCoroutine(PICKUP_STATE));
		}

		/// <summary>
		/// Waits until the state has played once, or has been left.
		/// </summary>
		private IEnumerator PlayStateCoroutine(string stateName)
		{
			Animator animator = GetComponent<Animator>();
			if (animator == null)
			{
				yield break;
			}

			animator.Play(stateName, 0, 0);
			yield return null;
			while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				yield return null;
			}
		}
	}
}
