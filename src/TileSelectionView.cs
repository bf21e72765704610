/*
 * Turns clicks on a box collider covering the whole map into tile selections. The clicked tile is
 * found from the mouse position through the camera service and the map grid. It is then dispatched
 * on TileSelectedSignal, unless a tile filter restricts which tile may be selected. A click on the
 * separate outside-area input dispatches its own signal and then selects null, which clears the
 * selection indicator. Long-tap handlers dispatch start and end events for the tile under the
 * pointer.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.implicitBind;

namespace RalveZa
{
	[RequireComponent(typeof(InputDetectable))]
	public class TileSelectionView : View
	{
		[Inject]
		public ICurrentMatchService currentMatchService 
		{ 
			get; set; 
		}
		
		[Inject]
		public IMatchCameraService matchCameraService 
		{ 
			get; set; 
		}
		
		[Inject]
		public IMatchGridService matchGridService
		{ 
			get; set; 
		}
		
		[Inject]
		public TileSelectedSignal tileSelectedSignal 
		{ 
			get; set; 
		}
		
		[Inject]
		public TileLongTappedSignal tileLongTappedSignal 
		{ 
			get; set; 
		}
		
		[Inject]
		public ClickedOutsidePlayAreaSignal clickedOutsidePlayAreaSignal
		{ 
			get; set; 
		}

		public InputDetectable outsideOfPlayAreaInput;
		public TileSelectionIndicatorView selectionHighlight;

		/// <summary>
		/// Set when a long tap starts and consumed by the next click, so that click selects
		/// nothing.
		/// </summary>
		private bool isLongTapping = false;
		private InputDetectable inputDetectable;
		private TileModel currentTileFilter;

		public void Init()
		{
			MapModel map = currentMatchService.currentMatch.map;
			// The box size is the world size of the full map, and its center is set to half that
			// size so the box extends from the object's local origin across the grid instead of
			// being centered on it.
			BoxCollider triggerCollider = collider as BoxCollider;
			triggerCollider.size = matchGridService.TileToVec3(map.width, map.height);
			triggerCollider.center = triggerCollider.size / 2;
			
			inputDetectable = GetComponent<InputDetectable>();
			// Both subscriptions are removed in OnDestroy, which therefore relies on Init having
			// run, since inputDetectable is assigned here.
			inputDetectable.inputClickSignal.AddListener(OnTileClicked);

			outsideOfPlayAreaInput.inputClickSignal.AddListener(OnClickedOutsideOfPlayArea);
			
			selectionHighlight.Init();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			inputDetectable.inputClickSignal.RemoveListener(OnTileClicked);
			outsideOfPlayAreaInput.inputClickSignal.RemoveListener(OnClickedOutsideOfPlayArea);
		}

		private TileModel GetCurrentTileModel()
		{
			Point2 tilePos = matchCameraService.MouseToTilePosOnMap();

			TileModel tileModel = currentMatchService.currentMatch.map.grid.GetTileAt(tilePos);
			
			return tileModel;
		}

		private void OnClickedOutsideOfPlayArea(InputDetectable input)
		{
			clickedOutsidePlayAreaSignal.Dispatch();
			tileSelectedSignal.Dispatch(null);
		}

		/// <summary>
		/// While a filter is set, only a click that resolves to this same TileModel instance is
		/// dispatched; all other clicks are ignored.
		/// </summary>
		public void SetTileFilter(TileModel tile)
		{
			currentTileFilter = tile;
		}

		public void ClearTileFilter()
		{
			currentTileFilter = null;
		}

		/// <summary>
		/// The first click after a long-tap start only clears the flag and returns.
		/// </summary>
		private void OnTileClicked(InputDetectable detectable)
		{
			if(isLongTapping) 
			{
				isLongTapping = false;
				return;
			}

			TileModel tile = GetCurrentTileModel();

			if(currentTileFilter == null || currentTileFilter == tile)
			{
				tileSelectedSignal.Dispatch(tile);
			}		
		}

		private void On_LongTapStart(Gesture gesture)
		{
			isLongTapping = true;

			TileModel tile = GetCurrentTileModel();
			tileLongTappedSignal.Dispatch(tile, true);
		}

		private void On_LongTapEnd(Gesture gesture)
		{
			TileModel tile = GetCurrentTileModel();
			tileLongTappedSignal.Dispatch(tile, false);
		}
	}
}
