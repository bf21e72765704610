using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Damage and destruction of a loot building (the radar): its own animations play on the
	/// building's animator, and destruction then goes on as for any building.
	/// </summary>
	public class LootBuildingView : MonoBehaviour
	{
		public const string DAMAGED_STATE = "loot_damaged";
		public const string DESTROYED_STATE = "loot_destroyed";

		public BuildingView buildingView { get; private set; }

		public void Init(BuildingView building)
		{
			buildingView = building;
		}

		public IEnumerator PlayDamagedAnimCoroutine(int newHealth, bool isEffectiveDamage)
		{
			yield return StartCoroutine(PlayStateCoroutine(DAMAGED_STATE));
		}

		public IEnumerator PlayDestroyedAnimCoroutine()
		{
			yield return StartCoroutine(PlayStateCoroutine(DESTROYED_STATE));
			if (buildingView != null)
			{
				yield return StartCoroutine(buildingView.PlayDestroyedAnimCoroutine());
			}
		}

		/// <summary>
		/// Waits until the state has played once, or has been left.
		/// </summary>
		private IEnumerator PlayStateCoroutine(string stateName)
		{
			Animator animator = buildingView != null ? buildingView.animator : GetComponent<Animator>();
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
