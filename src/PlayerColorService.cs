/*
 * Picks team colors for players and tints game-piece materials with them. A player is compared
 * with the match's local player. That player gets the ally color and any other player gets the
 * enemy color. A null player, or a match with no local player yet, gets the neutral color.
 * UpdatePlayerColor starts from a GameObject or a view, finds the owner of the unit or building
 * behind it, and writes that owner's color into the _TeamColor property of the materials it uses.
 */
using UnityEngine;
using System.Linq;

namespace RalveZa
{
    public class PlayerColorService : MonoBehaviour, IPlayerColorService
    {
        [Inject]
        public IMatchPlayers matchPlayers { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        /// <summary>
        /// Editable in the inspector. GetPlayerColor returns this pair, while the HUD methods
        /// return allyHUDColor and enemyHUDColor.
        /// </summary>
        public Color allyColor = new Color(0.003921569f, 0.3372549f, 1f, 1f);
        public Color enemyColor = new Color(0.90588236f, 0.08627451f, 0.08627451f, 1f);

        public Color allyHUDColor = new Color(0.003921569f, 0.3372549f, 1f, 1f);
        public Color enemyHUDColor = new Color(0.90588236f, 0.08627451f, 0.08627451f, 1f);


        public Color m_neutralColor = new Color(0.5882353f, 0.5882353f, 0.5882353f, 1f);
        public Color neutralColor
        {
            get
            {
                return m_neutralColor;
            }
        }

        public Color GetPlayerColor(PlayerStateModel playerStateModel)
        {
            return GetPlayerColorImpl(playerStateModel, false);
        }

        public Color GetPlayerHUDColor(string playerId)
        {
            // Compares against the signed-in user's id rather than the match's local player, so
            // unlike the PlayerStateModel overload it never returns the neutral color.
            if (playerId == userModel.id)
            {
                return allyHUDColor;
            }
            else
            {
                return enemyHUDColor;
            }
        }

        /// <summary>
        /// isHud only selects which pair of colors is returned; the null and no-local-player checks
        /// apply to both pairs.
        /// </summary>
        private Color GetPlayerColorImpl(PlayerStateModel playerStateModel, bool isHud)
        {
            if (playerStateModel == null)
            {
                return neutralColor;
            }

            if (matchPlayers.localPlayer == null)
            {
                Logger.Warn("LocalPlayer not yet set! Returning neutral color.");
                return neutralColor;
            }

            if (isHud)
            {
                return playerStateModel == matchPlayers.localPlayer ? allyHUDColor : enemyHUDColor;
            }
            else
            {
                return playerStateModel == matchPlayers.localPlayer ? allyColor : enemyColor;
            }
        }

        public Color GetPlayerHUDColor(PlayerStateModel playerStateModel)
        {
            return GetPlayerColorImpl(playerStateModel, true);
        }

        public void UpdatePlayerColor(GameObject gamePieceGameObject)
        {
            // Objects without a GamePieceView are skipped without a warning.
            GamePieceView view = gamePieceGameObject.GetComponent<GamePieceView>();

            if (view == null)
                return;

            UpdatePlayerColor(view);
        }

        public void UpdatePlayerColor(GamePieceView view)
        {
            // Units take their materials from prefabSettings.visualSettings rather than from their
            // renderers. A view that is neither a UnitView nor a BuildingView is left unchanged.
            UnitView unitView = view as UnitView;
            if (unitView != null)
            {
                Color teamColor = GetPlayerColor(unitView.associatedUnit.owner);
                UpdatePlayerColor(unitView.prefabSettings.visualSettings.sharedMaterials, teamColor);
                return;
            }

            BuildingView buildingView = view as BuildingView;
            if (buildingView != null)
            {
                Color teamColor = GetPlayerColor(buildingView.associatedBuilding.owner);
                UpdatePlayerColor(buildingView.gameObject, teamColor);
                return;
            }
        }

        private void UpdatePlayerColor(GameObject viewGO, Color teamColor)
        {
            // Collects the shared materials of every renderer under the object that have a
            // _TeamColor property. Distinct keeps a material used by several renderers from being
            // set more than once.
            var materials = from r in viewGO.GetComponentsInChildren<Renderer>()
                            from m in r.sharedMaterials
                            where m.HasProperty("_TeamColor")
                            select m;

            UpdatePlayerColor(materials.Distinct().ToArray(), teamColor);
        }

        private void UpdatePlayerColor(Material[] materials, Color teamColor)
        {
            // These are shared materials, so the new color shows on every renderer that uses the
            // same material, not only on this object.
            foreach (Material m in materials)
            {
                // Tint
                m.SetColor("_TeamColor", teamColor);
            }
        }
    }
}
