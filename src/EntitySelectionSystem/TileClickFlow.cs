using System.Linq;
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Two-click tile choice: the first click selects a tile and the second click on the same tile
    /// confirms it; a click outside the set drops the selection.
    /// </summary>
    public class TileClickFlow
    {
        public readonly Signal<TileModel> tileClicked = new Signal<TileModel>();
        public readonly Signal<TileModel> confirmTileClicked = new Signal<TileModel>();
        public readonly Signal<TileModel> unrelatedTileClicked = new Signal<TileModel>();
        public TileModel selectedTile { get; private set; }
        public TileModel previouslySelectedTile { get; private set; }

        private TileClickManager tileClickManager;
        private TileModelCollection associatedTiles;

        public TileClickFlow(TileClickManager tileClickManager)
        {
            this.tileClickManager = tileClickManager;
        }

        public void SetupTiles(TileModelCollection tiles)
        {
            // Re-setup drops the old tile listeners first so tiles do not fire twice.
            if (associatedTiles != null)
            {
                CleanUp();
            }

            associatedTiles = tiles;
            // This listener is added on every setup and never removed here, so repeated setups add
            // it again.
            tileClickManager.tileClickedSignal.AddListener(OnTileClicked);
            tileClickManager.AddTileListener(tiles, SelectTile);
        }

        public void CleanUp()
        {
            ResetSelectedTile();
            previouslySelectedTile = null;
            tileClickManager.RemoveTileListener(associatedTiles, SelectTile);
        }

        public void ResetSelectedTile()
        {
            if (selectedTile != null)
            {
                // Select tiles should not be clickable until they are confirmed to avoid confusion.
                tileClickManager.RemoveTileListener(selectedTile, OnSelectedTileClicked);

                tileClickManager.AddTileListener(selectedTile, SelectTile);
            }


            selectedTile = null;
        }

        public void SelectTile(TileModel tile)
        {
            // Record the prior selection before the reset below clears it.
            previouslySelectedTile = selectedTile;
            if (selectedTile != null)
            {
                ResetSelectedTile();
            }

            selectedTile = tile;

            if (selectedTile != null)
            {
                // The selected tile swaps its listener from SelectTile to OnSelectedTileClicked,
                // so the next click on it confirms.
                tileClickManager.RemoveTileListener(tile, SelectTile);
                tileClickManager.AddTileListener(tile, OnSelectedTileClicked);
                tileClicked.Dispatch(tile);
            }
        }

        public void ConfirmMove()
        {
            //Because we reuse tile listeners, we don't want to accidently override tileClicks of tiles that the player took this opportunity to deselect. Kind of a hack, but this listener is removed by the flow during setup time... probably
            tileClickManager.RemoveTileListener(associatedTiles.Where(t => t != selectedTile), SelectTile);

            //Stop listening for clicks on our selected tile, because we are going to confirm and commit to another selection flow
            tileClickManager.RemoveTileListener(selectedTile, OnSelectedTileClicked);
            confirmTileClicked.Dispatch(selectedTile);
        }

        private void OnSelectedTileClicked(TileModel tile)
        {
            ConfirmMove();
        }

        private void OnTileClicked(TileModel tile)
        {
            if (!associatedTiles.ContainsTile(tile))
            {
                // Clicks outside the set while nothing is selected are ignored; otherwise
                // listeners are told and the selection is dropped.
                if (selectedTile != null && selectedTile != tile)
                {
                    unrelatedTileClicked.Dispatch(tile);
                    ResetSelectedTile();
                }
            }
        }
    }
}
