/*
 * Drives the match loading screen through its signals. Starting a match load disables the back
 * button, fetches both player pictures and shows names, colors, levels and the map on the view.
 * When the match scene is fully loaded, the screen either hides at once or, for an FTUE mission,
 * waits for a tap. Hiding re-enables the back button.
 */
using UnityEngine;

namespace RalveZa
{
    public class LoadingScreenMediator : ListenerMediator
    {
        [Inject]
        public LoadingScreenView view { get; set; }

        [Inject]
        public LoadMatchSceneBeginSignal showLoadingScreenSignal { get; set; }

        [Inject]
        public MatchSceneFullyLoadedSignal matchSceneFullyLoadedSignal { get; set; }

        [Inject]
        public HideLoadingScreenSignal hideLoadingScreenSignal { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public IPlayerColorService playerColorService { get; set; }

        [Inject]
        public IFriendsService friendsService { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

        [Inject]
        public IFadeToBlackService fadeToBlackService { get; set; }

        /// <summary>
        /// Set when the screen is shown and read when the scene finishes loading, to choose between
        /// hiding at once and waiting for a tap.
        /// </summary>
        bool isMissionMatch;

        /// <summary>
        /// The match signals are listened to only while the mediator is enabled. The tap listener
        /// lasts from registration to removal.
        /// </summary>
        protected override void RegisterListeners()
        {
            RegisterListener<MatchVO>(showLoadingScreenSignal, MatchLoadingScreen, ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            RegisterListener(matchSceneFullyLoadedSignal, OnMatchSceneLoaded, ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            RegisterListener(hideLoadingScreenSignal, OnHideLoadingScreen, ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            RegisterListener<InputDetectable>(view.tapToContinueInputDetectable.inputClickSignal, OnTapped, ListenerMediationEvent.OnRegister, ListenerMediationEvent.OnRemove);
        }

        private void OnHideLoadingScreen()
        {
            navigationService.backButtonCommandEnabled = true;
            view.Hide();
        }

        private void MatchLoadingScreen(MatchVO matchVO)
        {
            // The back button stays disabled until OnHideLoadingScreen turns it back on.
            navigationService.backButtonCommandEnabled = false;
            // Pictures arrive through separate callbacks, so each player's texture is applied on
            // its own and only when one is returned.
            friendsService.UpdateProfilePicture(OnProfilePicture1Updated, matchVO.players[0].photo_url, matchVO.players[0].id, false);
            friendsService.UpdateProfilePicture(OnProfilePicture2Updated, matchVO.players[1].photo_url, matchVO.players[1].id, false);
            Color p1Color = playerColorService.GetPlayerHUDColor(matchVO.players[0].id);
            Color p2Color = playerColorService.GetPlayerHUDColor(matchVO.players[1].id);
            string p1Level = matchVO.players[0].level.ToString();
            string p2Level = matchVO.players[1].level.ToString();

            // Ensure names are at most 40 characters.
            string p1Name = matchVO.players[0].name.Length <= 40 ? matchVO.players[0].name : matchVO.players[0].name.Substring(0, 40);
            // For example, a 45-character name keeps its first 40 characters, and a 40-character
            // name passes through unchanged.
            string p2Name = matchVO.players[1].name.Length <= 40 ? matchVO.players[1].name : matchVO.players[1].name.Substring(0, 40);

            MapVO map = mapData.GetItemData(matchVO.map_id);
            string missionPrefab = string.Empty;
            // The mission prefab is only chosen for the FTUE map during the FTUE flow. Every other
            // match leaves it empty and is not treated as a mission match.
            if (Ftue.isFtueFlow && map.id == Ftue.ftueMapId)
            {
                missionPrefab = Ftue.ftueMissionPrefabName;

                // The fade runs as a coroutine on this mediator, alongside showing the view.
                StartCoroutine(fadeToBlackService.FadeOutCoroutine(-1f, 0f));
            }

            isMissionMatch = missionPrefab != string.Empty;

            view.Show(p1Name, p2Name, p1Color, p2Color, p1Level, p2Level, matchVO.map_id, map.name, missionPrefab);
        }

        private void OnProfilePicture1Updated(Texture2D texture)
        {
            if (texture != null)
            {
                view.p1Texture.mainTexture = texture;
            }
        }

        private void OnProfilePicture2Updated(Texture2D texture)
        {
            if (texture != null)
            {
                view.p2Texture.mainTexture = texture;
            }
        }

        /// <summary>
        /// A mission match waits for the player to tap (or for the view's auto-hide). Other matches
        /// hide the screen at once by dispatching the same hide signal that a tap sends.
        /// </summary>
        private void OnMatchSceneLoaded()
        {
            if (isMissionMatch)
            {
                view.SetTapToContinue();
            }
            else
            {
                hideLoadingScreenSignal.Dispatch();
            }
        }

        private void OnTapped(InputDetectable input)
        {
            hideLoadingScreenSignal.Dispatch();
        }
    }
}
