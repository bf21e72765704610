/*
 * Moves a single selection marker onto the tile reported by the select or drag-onto signals and
 * shows it, or hides it when the tile is null or selection is disabled. Init must be called after
 * injection, because it hides the object and subscribes the handlers, which OnDestroy removes
 * again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class TileSelectionIndicatorView : View
	{
		/// <summary>
		/// Fetched in Awake, so it is available even though Init deactivates the GameObject.
		/// </summary>
		private Animator animator;
		
		[Inject]
		public ICurrentMatchService matchService
		{
			get; set;
		}
		
		[Inject]
		public IMatchGridService gridService
		{
			get; set;
		}

		[Inject]
		public EntitySelectionDisabled selectionDisabled
		{
			get; set;
		}
		
		[Inject]
		public PlayerSelectedTileSignal tileSelectedSignal 
		{ 
			get; set; 
		}
		
		[Inject]
		public PlayerDraggedOntoTileSignal tileDraggedOntoSignal 
		{ 
			get; set; 
		}

		public GameObject circles;
		public GameObject glowingBox;

		protected override void Awake()
		{
			base.Awake();
			
			animator = GetComponent<Animator>();
		}
		
		public void Init()
		{
			gameObject.SetActive(false);
			tileSelectedSignal.AddListener(OnTileSelected);
			tileDraggedOntoSignal.AddListener(OnTileSelected);
			selectionDisabled.AddListener(OnSelectionDisabled);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			tileSelectedSignal.RemoveListener(OnTileSelected);
			tileDraggedOntoSignal.RemoveListener(OnTileSelected);
			selectionDisabled.RemoveListener(OnSelectionDisabled);
		}
		
		/// <summary>
		/// Hides first so a marker that was already showing gets its "reset" trigger before moving.
		/// Rebind then restarts the animator from its default state after reactivation. glowingBox
		/// shows for any unit on the tile, while circles show only for a unit that has not moved
		/// this turn and is not an enemy of the current player.
		/// </summary>
		private void OnTileSelected(TileModel tile)
		{
			HideSelection();

			if (tile == null) 
			{
				return;
			}
			
			gameObject.transform.position = gridService.TileToWorld(tile.position);
			
			gameObject.SetActive(true);
			animator.Rebind();
			animator.SetTrigger("show");

			var currentPlayerState = matchService.currentMatch.state.currentPlayerState;
			var hasUnit = tile.unit != null;
			var hasActiveUnit = hasUnit && !tile.unit.movedThisTurn && !tile.unit.IsEnemy(currentPlayerState);
			glowingBox.SetActive(hasUnit);
			circles.SetActive(hasActiveUnit);
		}

		private void OnSelectionDisabled()
		{
			HideSelection();
		}

		/// <summary>
		/// Does nothing while already inactive, so "reset" is only triggered on a visible marker.
		/// </summary>
		private void HideSelection()
		{
			if (!gameObject.activeSelf) 
			{
				return;
			}
			
			animator.SetTrigger("reset");
			gameObject.SetActive(false);
		}
	}
}
