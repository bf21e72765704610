/*
 * Declares player colors: a neutral color, world and HUD colors for a PlayerStateModel, a HUD
 * color by player id, and recoloring of a game piece object or view.
 */
using RalveZa;
using UnityEngine;

namespace RalveZa
{
    public interface IPlayerColorService
    {

        Color neutralColor { get; }
        Color GetPlayerColor(PlayerStateModel playerStateModel);
        Color GetPlayerHUDColor(PlayerStateModel playerStateModel);

        Color GetPlayerHUDColor(string playerId);

        void UpdatePlayerColor(GameObject gamePieceGameObject);
        void UpdatePlayerColor(GamePieceView view);
    }
}
