// Stand-in for PathologicalGames PoolManager's SpawnPool: a component that keeps instances of prefabs under its
// own transform, hands out a despawned instance before making a new one, and takes instances back inactive.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace PathologicalGames
{
	public sealed class SpawnPool : MonoBehaviour
	{
		/// <summary>Set by SpawnPoolsDict.Create so that Awake, run inside AddComponent, registers the right name.</summary>
		internal static string nameForNextPool;

		private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
		private readonly List<Transform> spawnedList = new List<Transform>();
		private ReadOnlyCollection<Transform> spawnedView;
		private bool registered;

		public string poolName;

		/// <summary>Spawned instances are placed at the local origin of the pool rather than the world origin.</summary>
		public bool useLocalTransform;

		/// <summary>Spawned instances take the layer of the pool's GameObject, children included.</summary>
		public bool matchPoolLayer;

		/// <summary>Spawned instances get a local scale of one under the pool, so they match its scale.</summary>
		public bool matchPoolScale;

		/// <summary>The parent of the pool's instances.</summary>
		public Transform group
		{
			get { return transform; }
		}

		/// <summary>The instances now spawned, oldest first.</summary>
		public IList<Transform> spawned
		{
			get
			{
				if (spawnedView == null)
				{
					spawnedView = spawnedList.AsReadOnly();
				}
				return spawnedView;
			}
		}

		/// <summary>The spawned instance at the index, oldest first.</summary>
		public Transform this[int index]
		{
			get { return spawnedList[index]; }
		}

		/// <summary>Adds a prefab to the pool and preloads its instances; a prefab already pooled is kept as it is.</summary>
		public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
		{
			if (prefabPool == null || prefabPool.prefab == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": a prefab pool needs a prefab");
				return prefabPool;
			}
			PrefabPool existing = GetPrefabPool(prefabPool.prefab);
			if (existing != null)
			{
				Debug.LogWarning("SpawnPool " + poolName + ": the prefab " + prefabPool.prefab.name + " already has a prefab pool");
				return existing;
			}
			prefabPool.spawnPool = this;
			prefabPools.Add(prefabPool);
			prefabPool.Preload();
			return prefabPool;
		}

		/// <summary>The prefab pool of the prefab, or null.</summary>
		public PrefabPool GetPrefabPool(Transform prefab)
		{
			foreach (PrefabPool prefabPool in prefabPools)
			{
				if (prefabPool.prefab == prefab)
				{
					return prefabPool;
				}
			}
			return null;
		}

		/// <summary>An active instance of the prefab under the pool: a despawned one when there is one, else a new one.</summary>
		public Transform Spawn(Transform prefab)
		{
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": cannot spawn a null prefab");
				return null;
			}
			PrefabPool prefabPool = GetPrefabPool(prefab);
			if (prefabPool == null)
			{
				prefabPool = CreatePrefabPool(new PrefabPool(prefab));
			}
			Transform instance = prefabPool.TakeInstance();

			instance.parent = group;
			if (matchPoolScale)
			{
				instance.localScale = Vector3.one;
			}
			if (matchPoolLayer)
			{
				SetLayerRecursively(instance, gameObject.layer);
			}
			if (useLocalTransform)
			{
				instance.localPosition = Vector3.zero;
				instance.localRotation = Quaternion.identity;
			}
			else
			{
				instance.position = Vector3.zero;
				instance.rotation = Quaternion.identity;
			}

			spawnedList.Add(instance);
			instance.gameObject.SetActive(true);
			return instance;
		}

		/// <summary>Deactivates a spawned instance and keeps it, under the pool, for the next Spawn.</summary>
		public void Despawn(Transform instance)
		{
			Despawn(instance, group);
		}

		/// <summary>Deactivates a spawned instance and keeps it, under the given parent, for the next Spawn.</summary>
		public void Despawn(Transform instance, Transform parent)
		{
			if (ReferenceEquals(instance, null))
			{
				return;
			}
			PrefabPool owner = null;
			foreach (PrefabPool prefabPool in prefabPools)
			{
				if (prefabPool.spawned.Contains(instance))
				{
					owner = prefabPool;
					break;
				}
			}
			if (owner == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "a destroyed object" : instance.name) + " was not spawned by this pool");
				return;
			}
			spawnedList.Remove(instance);
			owner.spawned.Remove(instance);
			if (instance == null)
			{
				// Destroyed while spawned: nothing to keep.
				return;
			}
			owner.despawned.Add(instance);
			instance.gameObject.SetActive(false);
			instance.parent = parent;
		}

		/// <summary>Despawns every spawned instance.</summary>
		public void DespawnAll()
		{
			foreach (Transform instance in spawnedList.ToArray())
			{
				Despawn(instance);
			}
		}

		/// <summary>Names the pool and lists it in PoolManager.Pools, once; a pool whose name is taken stays unlisted.</summary>
		internal void Register(string name)
		{
			if (registered)
			{
				return;
			}
			poolName = name;
			registered = PoolManager.Pools.Add(this);
		}

		private void Awake()
		{
			string name = nameForNextPool;
			if (string.IsNullOrEmpty(name))
			{
				name = string.IsNullOrEmpty(poolName) ? gameObject.name : poolName;
			}
			Register(name);
		}

		private void OnDestroy()
		{
			if (registered)
			{
				PoolManager.Pools.Remove(this);
			}
		}

		private static void SetLayerRecursively(Transform root, int layer)
		{
			root.gameObject.layer = layer;
			foreach (Transform child in root)
			{
				SetLayerRecursively(child, layer);
			}
		}
	}
}
