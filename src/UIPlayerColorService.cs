/*
 * Supplies player colors where only the HUD colors tell players apart. GetPlayerColor and material
 * tinting always use the neutral color. The HUD methods return the ally color for the local player
 * or user and the enemy color for anyone else.
 */
using UnityEngine;
using System.Linq;

namespace RalveZa
{
    public class UIPlayerColorService : MonoBehaviour, IPlayerColorService
    {
        [Inject]
        public IMatchPlayers matchPlayers { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        public Color defaultColor = new Color(0.5882353f, 0.5882353f, 0.5882353f, 1f);

        public Color allyHUDColor = new Color(0.003921569f, 0.3372549f, 1f, 1f);
        public Color enemyHUDColor = new Color(0.90588236f, 0.08627451f, 0.08627451f, 1f);

        /// <summary>
        /// Backed by the editable defaultColor field.
        /// </summary>
        public Color neutralColor { get { return defaultColor; } }

        public Color GetPlayerColor(PlayerStateModel playerStateModel)
        {
            return neutralColor;
        }

        public Color GetPlayerHUDColor(PlayerStateModel playerStateModel)
        {
            // A null player, or a match with no local player yet, gets the neutral color instead
            // of the ally or enemy color.
            if (playerStateModel == null)
            {
                return neutralColor;
            }

            if (matchPlayers.localPlayer == null)
            {
                Logger.Warn("LocalPlayer not yet set! Returning neutral color.");
                return neutralColor;
            }

            return playerStateModel == matchPlayers.localPlayer ? allyHUDColor : enemyHUDColor;
        }

        public Color GetPlayerHUDColor(string playerId)
        {
            if (playerId == userModel.id)
            {
                return allyHUDColor;
            }
            else
            {
                return enemyHUDColor;
            }
        }

        public void UpdatePlayerColor(GameObject viewGO)
        {
            // Every renderer under the object contributes its shared materials that have a
            // _TeamColor property. Each distinct material is set to neutral, which also changes
            // every other object that shares it.
            var materials = from r in viewGO.GetComponentsInChildren<Renderer>()
                            from m in r.sharedMaterials
                            where m.HasProperty("_TeamColor")
                            select m;

            UpdatePlayerColor(materials.Distinct().ToArray(), neutralColor);
        }

        public void UpdatePlayerColor(GamePieceView view)
        {
        }

        private void UpdatePlayerColor(Material[] materials, Color teamColor)
        {
            foreach (Material m in materials)
            {
                // Tint
                m.SetColor("_TeamColor", teamColor);
            }
        }
    }
}
