/*
 * Removes from a player's painted tiles every tile that is contained in the given tile collection.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("RemovePaintedTiles", "Remove painted tiles to player", "Player", "Removes and stores painted tiles to given player.",
        "Remove ({0}) from ({1})")]
    public class RemovePlayerPaintedTilesTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Tiles")]
        TileModelCollection tiles
        {
            get { return GetParamValue<TileModelCollection>(0); }
        }

        [TriggerParam(1, "Player")]
        PlayerStateModel player
        {
            get { return GetParamValue<PlayerStateModel>(1); }
        }

        public override IEnumerator Execute()
        {
            // ContainsTile acts as the predicate, so each painted tile is tested against the
            // collection; tiles in the collection that the player never painted have no effect.
            player.paintedTiles.RemoveAll(tiles.ContainsTile);

            yield break;
        }
    }
}
