/*
 * Shows highlight markers on the match grid, spawning them from a pool and keeping one record per
 * tile of what is currently shown. Init must run first, because it sizes the per-tile array from
 * the map and preloads the pool. SetHighlight starts a coroutine that replaces any different
 * highlight already on the tile and spawns the new one frozen at the tile's world position. After
 * a delay that grows with distance from the action center, the highlight's animator is unfrozen
 * and the marker drops into place along a curve. Hiding despawns the object and clears the tile's
 * record so the tile can be highlighted again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using PathologicalGames;

namespace RalveZa
{
	public class TileHighlightsView : View
	{
		/// <summary>
		/// A value type, so copies read from activeHighlightInfo are detached, and changes only
		/// persist when written back into the array by index.
		/// </summary>
		private struct HighlightInfo
		{
			public Point2 pos;
			public int tileIndex;
			public Transform transform;
			public Animator animator;
			public TileHighlightType type;
		}
		
		[Range(0f, 0.4f)]
		public float delayBetweenRanges;

		[Range(0f, 1f)]
		public float fallDuration;
		
		[Range(0f, 2f)]
		public float fallHeight;

		public AnimationCurve fallCurve;

		public GameObject attackRangePrefab;
		public GameObject attackActionPrefab;
		public GameObject movementPrefab;
		public GameObject unloadPrefab;
		public GameObject hideForestPrefab;
		public GameObject loadActionPrefab;
		public GameObject highlightTilePrefab;
		public GameObject tapHerePrefab;

		[Inject]
		public IMatchGridService gridService
		{
			get; set;
		}

		private int mapWidth;
		private int mapHeight;

		/// <summary>
		/// One entry per tile in row-major order at index y*mapWidth + x; for example, on a map 10
		/// wide, tile (3,2) is entry 23. A null animator means no highlight is spawned on that
		/// tile.
		/// </summary>
		private HighlightInfo[] activeHighlightInfo;
		
		private SpawnPool highlightPool;

		public void Init(MapModel map)
		{
			mapWidth = map.width;
			mapHeight = map.height;

			// Each entry keeps its own tileIndex and pos from here on, so HideHighlight can find
			// the slot again from a copied struct.
			activeHighlightInfo = new HighlightInfo[mapWidth * mapHeight];
			for(int y=0; y < mapHeight; y++)
			{
				for(int x=0; x < mapWidth; x++)
				{
					int index = (y*mapWidth) + x;
					activeHighlightInfo[index].tileIndex = index;
					activeHighlightInfo[index].pos = new Point2(x,y);
				}
			}

			// Pool objects are parented under this view's GameObject, use local transforms and
			// take on the pool's layer.
			highlightPool = PoolManager.Pools.Create("TileHighlights", this.gameObject);
			highlightPool.useLocalTransform = true;
			highlightPool.matchPoolLayer = true;
			
			// Attack and AttackAOE resolve to the same attackActionPrefab, so the AttackAOE call
			// finds the existing pool and keeps the preload of 5 set by the Attack call.
			InitPrefabPool(TileHighlightType.Attack, 5);
			InitPrefabPool(TileHighlightType.AttackAOE, 5);
			InitPrefabPool(TileHighlightType.AttackRange, 64);
			InitPrefabPool(TileHighlightType.Move, 64);
			InitPrefabPool(TileHighlightType.Unload, 4);
			InitPrefabPool(TileHighlightType.Load, 4);
			InitPrefabPool(TileHighlightType.Highlight, 1);
			InitPrefabPool(TileHighlightType.TapHere, 1);
		}

		/// <summary>
		/// Creates at most one pool per prefab. A second call for a prefab that already has a pool
		/// returns early and leaves the first preload amount in place.
		/// </summary>
		private void InitPrefabPool(TileHighlightType t, int preloadAmount)
		{
			GameObject prefab = GetPrefabByTheme(t);

			PrefabPool pool = highlightPool.GetPrefabPool(prefab.transform);

			if(pool != null)
			{
				return;
			}

			pool = new PrefabPool(prefab.transform);
			pool.preloadAmount = preloadAmount;
			highlightPool.CreatePrefabPool(pool);
		}
	
		private GameObject GetPrefabByTheme(TileHighlightType t)
		{
			switch(t)
			{
			case TileHighlightType.Attack:			return attackActionPrefab;
			case TileHighlightType.AttackAOE:		return attackActionPrefab;
			case TileHighlightType.AttackRange: 	return attackRangePrefab;
			case TileHighlightType.Move:			return movementPrefab;
			case TileHighlightType.Unload:			return unloadPrefab;
			case TileHighlightType.Forest:			return hideForestPrefab;
			case TileHighlightType.Load:			return loadActionPrefab;
			case TileHighlightType.Highlight: 		return highlightTilePrefab;
			case TileHighlightType.TapHere: 		return tapHerePrefab;
			}

			// Reached for None and for any type without a case, so those types spawn the movement
			// prefab.
			return movementPrefab;
		}

		/// <summary>
		/// Returns true only when the computed index falls inside the array and that tile currently
		/// has a spawned highlight. Otherwise it returns false, and on out-of-range input it also
		/// outputs a default record.
		/// </summary>
		private bool GetHighlightByPosition(Point2 pos, out HighlightInfo highlight)
		{
			int index = pos.y*mapWidth + pos.x;
			if(index < 0 || index >= activeHighlightInfo.Length)
			{
				highlight = new HighlightInfo();
				return false;
			}

			highlight = activeHighlightInfo[index];
			if (highlight.animator == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Sets highlight on a specified tile
		/// </summary>
		/// <param name="t">Highlight visual type.</param>
		/// <param name="pos">Tile position.</param>
		/// <param name="actionCenter">Used for calculating distance from tile to the action's center. If zero is passed, delay will be ignored.</param>
		public void SetHighlight(TileHighlightType t, Point2 pos, Point2 actionCenter)
		{
			StartCoroutine(SetHighlightCoroutine(t, pos, actionCenter));
		}

		/// <summary>
		/// Does nothing on tiles without a spawned highlight; otherwise it drives the highlight's
		/// "isActive" animator parameter.
		/// </summary>
		public void SetHighlightActive(Point2 pos, bool active)
		{
			HighlightInfo highlight;
			if(!GetHighlightByPosition(pos, out highlight))
			{
				return;
			}

			highlight.animator.SetBool("isActive", active);
		}

		public void HideHighlight(Point2 pos)
		{
			HighlightInfo highlight;
			if(!GetHighlightByPosition(pos, out highlight))
			{
				return;
			}

			HideHighlight(highlight);
		}

		/// <summary>
		/// Visits every tile, including empty ones; for those, HideHighlight skips the despawn and
		/// only resets the record.
		/// </summary>
		public void HideAllHighlights()
		{
			for(int i=0; i < activeHighlightInfo.Length; i++)
			{
				HideHighlight(activeHighlightInfo[i]);
			}
		}

		/// <summary>
		/// The index is checked against the array bounds only. Asking again for the type a tile
		/// already shows is a no-op, while a different type first hides the current one.
		/// </summary>
		private IEnumerator SetHighlightCoroutine(TileHighlightType type, Point2 pos, Point2 actionCenter)
		{
			int tileIndex = pos.y*mapWidth + pos.x;
			if(tileIndex < 0 || tileIndex >= activeHighlightInfo.Length) { yield break; }

			HighlightInfo currentHighlight = activeHighlightInfo[tileIndex];

			if (type == currentHighlight.type) { yield break; }

			if (currentHighlight.type != TileHighlightType.None)
			{
				HideHighlight(currentHighlight);
			}
			
			GameObject prefabGO = GetPrefabByTheme(type);
			GameObject highlightGO = highlightPool.Spawn(prefabGO.transform).gameObject;
			highlightGO.name = string.Format("{0}_x{1}_y{2}", prefabGO.name, pos.x, pos.y);
			highlightGO.transform.position = gridService.TileToWorld(pos);
			
			currentHighlight.transform = highlightGO.transform;
			currentHighlight.animator = highlightGO.GetComponent<Animator>();
			// The animator is frozen so the spawned marker waits for its delay before
			// ShowHighlight starts it and sets the "show" trigger.
			currentHighlight.animator.speed = 0;
			currentHighlight.type = type;

			// Written back before the delay, so during the wait GetHighlightByPosition already
			// reports the tile as highlighted and HideHighlight can despawn it.
			activeHighlightInfo[tileIndex] = currentHighlight;

			if(actionCenter != Point2.zero)
			{
				// The rounded tile distance scales the delay. For example, tile (3,4) with center
				// (0,0) is 5 away, so a delayBetweenRanges of 0.1 gives 0.5 s; tile (1,1) is 1.414
				// away, which rounds to 1.
				float distance = Mathf.Round(Vector2.Distance(pos.ToVector2(), actionCenter.ToVector2()));
				yield return new WaitForSeconds(delayBetweenRanges*distance);
			}
		
			StartCoroutine(ShowHighlight(currentHighlight));
		}
		
		/// <summary>
		/// Bails out on a None record or one without an animator. Otherwise it restarts the
		/// animator, fires "show" and waits for the fall animation to finish.
		/// </summary>
		private IEnumerator ShowHighlight(HighlightInfo highlightInfo)
		{
			if (highlightInfo.type == TileHighlightType.None)
			{
				yield break;
			}
			
			if (highlightInfo.animator == null)
			{
				yield break;
			}

			highlightInfo.animator.speed = 1;
			highlightInfo.animator.SetTrigger("show");
			yield return StartCoroutine(FallAnimCoroutine(highlightInfo.transform));
			
		}
		
		/// <summary>
		/// Each frame the local height is set to fallCurve(elapsed/fallDuration) * fallHeight plus
		/// a fixed 0.045 lift above the tile. The loop stops once the elapsed time reaches
		/// fallDuration, or if the transform is destroyed.
		/// </summary>
		private IEnumerator FallAnimCoroutine(Transform t)
		{
			float totalTime = 0f;

			while (totalTime < fallDuration)
			{
				if(t == null) { yield break; }

				float u = fallCurve.Evaluate(totalTime / fallDuration);
				Vector3 p = t.localPosition;
				p.y = u * fallHeight + 0.045f;
				t.localPosition = p;
				
				totalTime += Time.deltaTime;
				yield return null;
			}
			
			if(t == null) { yield break; }
			
			// Snaps the height to the resting 0.045, since the last curve sample may stop short of
			// it. With a fallDuration of zero the loop never runs and only this snap happens.
			Vector3 pos = t.localPosition;
			pos.y = 0.045f;
			t.localPosition = pos;
		}
		
		/// <summary>
		/// Despawns only when a transform is recorded, then resets type, animator and transform for
		/// that tile.
		/// </summary>
		private void HideHighlight(HighlightInfo highlightInfo)
		{
			if (highlightInfo.transform != null)
			{
				highlightPool.Despawn(highlightInfo.transform);
			}
			
			// Writes through the array by tileIndex because highlightInfo is a copy. Resetting
			// type to None is what allows a later SetHighlight of the same type to proceed.
			activeHighlightInfo[highlightInfo.tileIndex].type = TileHighlightType.None;
			activeHighlightInfo[highlightInfo.tileIndex].animator = null;
			activeHighlightInfo[highlightInfo.tileIndex].transform = null;
		}
	}
}
