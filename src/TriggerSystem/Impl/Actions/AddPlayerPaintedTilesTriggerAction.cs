/*
 * Trigger action that appends the given tiles to a player's paintedTiles, skips tiles already
 * present, and completes in one step.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using strange.extensions.signal.impl;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("AddPaintedTiles", "Add painted tiles to player", "Player", "Adds and stores painted tiles to given player.", "Add painted ({0}) to ({1})")]
    public class AddPlayerPaintedTilesTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Tiles")]
        private TileModelCollection tiles
        {
            get
            {
                return GetParamValue<TileModelCollection>(0);
            }
        }
        
        [TriggerParam(1, "Player")]
        private PlayerStateModel player
        {
            get
            {
                return GetParamValue<PlayerStateModel>(1);
            }
        }
        
        public override IEnumerator Execute()
        {
            // Each parameter is read once into a local instead of through the getters inside the
            // loop.
            PlayerStateModel p = player;
            TileModelCollection ts = tiles;
            foreach (TileModel tile in ts)
            {
                // This check keeps paintedTiles free of duplicates, so running the action again
                // with the same tiles adds nothing.
                if(!p.paintedTiles.Contains(tile))
                {
                    p.paintedTiles.Add(tile);
                }
            }
            yield break;
        }
    }
}
