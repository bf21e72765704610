// Stand-in for PathologicalGames PoolManager's PoolManager and its pool table: every SpawnPool by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>The live SpawnPools by name; a pool leaves it when its GameObject is destroyed.</summary>
	public class SpawnPoolsDict
	{
		private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (!TryGetValue(key, out pool))
				{
					throw new KeyNotFoundException("PoolManager: there is no pool named '" + key + "'");
				}
				return pool;
			}
		}

		public bool ContainsKey(string poolName)
		{
			SpawnPool pool;
			return TryGetValue(poolName, out pool);
		}

		private bool TryGetValue(string poolName, out SpawnPool spawnPool)
		{
			if (poolName != null && pools.TryGetValue(poolName, out spawnPool))
			{
				if (spawnPool != null)
				{
					return true;
				}
				// Its GameObject went without OnDestroy reaching us (engine reset): forget it.
				pools.Remove(poolName);
			}
			spawnPool = null;
			return false;
		}

		/// <summary>
		/// Adds a pool component to the owner; its instances live under the owner's transform. A name already in
		/// use is an error: it is logged and the pool of that name is returned.
		/// </summary>
		public SpawnPool Create(string poolName, GameObject owner)
		{
			if (string.IsNullOrEmpty(poolName))
			{
				throw new ArgumentException("PoolManager: a pool needs a name", "poolName");
			}
			SpawnPool existing;
			if (TryGetValue(poolName, out existing))
			{
				Debug.LogError("PoolManager: a pool named '" + poolName + "' already exists");
				return existing;
			}
			SpawnPool.nameForNextPool = poolName;
			SpawnPool pool;
			try
			{
				pool = owner.AddComponent<SpawnPool>();
			}
			finally
			{
				SpawnPool.nameForNextPool = null;
			}
			// On an inactive owner Awake has not run yet.
			pool.Register(poolName);
			return pool;
		}

		/// <summary>Lists the pool under its name unless that name is taken.</summary>
		internal bool Add(SpawnPool pool)
		{
			if (ContainsKey(pool.poolName))
			{
				return false;
			}
			pools[pool.poolName] = pool;
			return true;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool listed;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out listed) && ReferenceEquals(listed, pool))
			{
				pools.Remove(pool.poolName);
			}
		}
	}
}
