// Stand-in for PathologicalGames PoolManager's PrefabPool: the instances of one prefab in a SpawnPool, spawned
// and despawned, with the number made ahead of time.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabPool
	{
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();
		internal SpawnPool spawnPool;
		private int made;

		/// <summary>The prefab whose instances this pool keeps.</summary>
		public Transform prefab;

		/// <summary>How many inactive instances are made when the pool is added to its SpawnPool.</summary>
		public int preloadAmount = 1;

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		internal void Preload()
		{
			DropDestroyed();
			while (spawned.Count + despawned.Count < preloadAmount)
			{
				Transform instance = MakeInstance();
				instance.gameObject.SetActive(false);
				despawned.Add(instance);
			}
		}

		/// <summary>A despawned instance, or a new one; it is counted as spawned.</summary>
		internal Transform TakeInstance()
		{
			DropDestroyed();
			Transform instance;
			if (despawned.Count > 0)
			{
				// The most recently despawned first.
				instance = despawned[despawned.Count - 1];
				despawned.RemoveAt(despawned.Count - 1);
			}
			else
			{
				instance = MakeInstance();
			}
			spawned.Add(instance);
			return instance;
		}

		private Transform MakeInstance()
		{
			Transform instance = Object.Instantiate(prefab, spawnPool.group);
			made++;
			instance.name = prefab.name + made.ToString("000");
			return instance;
		}

		/// <summary>Forgets instances that something else destroyed.</summary>
		private void DropDestroyed()
		{
			despawned.RemoveAll(instance => instance == null);
		}
	}
}
