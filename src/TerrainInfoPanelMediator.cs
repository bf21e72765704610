/*
 * Passes tile selections and drags to the terrain panel and rebroadcasts the tile's terrain on
 * SetTerrainMoreInfoSignal. A click on the terrain avatar is turned into
 * ShowMoreInfoTerrainSignal. Listeners on both tile signals and on the avatar's click signal are
 * added in OnRegister and removed in OnRemove, so the view's terrainAvatarInputDetectable must be
 * assigned before registration.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class TerrainInfoPanelMediator : Mediator
	{
		[Inject]
		public TerrainInfoPanelView view { get; set; }

		[Inject]
		public PlayerSelectedTileSignal tileSelectedSignal { get; set; }

		[Inject]
		public PlayerDraggedOntoTileSignal tileDraggedOntoSignal { get; set; }

		[Inject]
		public ShowMoreInfoTerrainSignal showMoreInfoTerrainSignal { get; set; }

		[Inject]
		public SetTerrainMoreInfoSignal terrainMoreInfoSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.Clear();
			tileSelectedSignal.AddListener(OnTileSelected);
			tileDraggedOntoSignal.AddListener(OnTileSelected);
			view.terrainAvatarInputDetectable.inputClickSignal.AddListener(OnTerrainAvatarClicked);
		}

		private void OnTerrainAvatarClicked(InputDetectable terrainAvatar)
		{
			showMoreInfoTerrainSignal.Dispatch();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			tileSelectedSignal.RemoveListener(OnTileSelected);
			tileDraggedOntoSignal.RemoveListener(OnTileSelected);
			view.terrainAvatarInputDetectable.inputClickSignal.RemoveListener(OnTerrainAvatarClicked);
		}

		private void OnTileSelected(TileModel tileModel)
		{
			// A null tile is ignored, so the panel keeps the last terrain it was given.
			if (tileModel != null)
			{
				view.UpdateTerrainInfo(tileModel.terrain);
				terrainMoreInfoSignal.Dispatch(tileModel.terrain);
			}
		}
	}
}
