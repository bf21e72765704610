/*
 * Shows the loot panel's capture health bar for a tile the player selects or drags onto, and hides
 * the panel when that tile has no loot. A null tile leaves the panel unchanged. Both tile signals
 * share one handler, which is added on register and removed on removal.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class LootInfoPanelMediator : ListenerMediator
	{
		[Inject]
		public LootInfoPanelView view { get; set; }

		[Inject]
		public PlayerSelectedTileSignal tileSelectedSignal { get; set; }

		[Inject]
		public PlayerDraggedOntoTileSignal tileDraggedOntoSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			// The panel starts zeroed and hidden until a tile with loot arrives.
			view.Clear();
			view.Hide();
			tileSelectedSignal.AddListener(OnTileSelected);
			tileDraggedOntoSignal.AddListener(OnTileSelected);
		}

		public override void OnRemove()
		{
			tileSelectedSignal.RemoveListener(OnTileSelected);
			tileDraggedOntoSignal.RemoveListener(OnTileSelected);
			base.OnRemove();
		}

		private void OnTileSelected(TileModel tileModel)
		{
			if (tileModel != null)
			{
				if (tileModel.loot != null)
				{
					view.Show();
					view.UpdateLootInfo(tileModel.loot);
				}
				else
				{
					view.Hide();
				}
			}
		}
	}
}
