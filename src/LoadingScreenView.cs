/*
 * Shows the match loading screen: player names, colors and levels, a caption, a random tip, the
 * map image and an optional comic prefab. After Show, the mediator may call SetTapToContinue. That
 * limits input to the tap target and starts a timer that simulates the tap if the screen is still
 * visible. Hide tears the screen down, and the isVisible flag keeps a late timer from firing after
 * that.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class LoadingScreenView : View
    {
        [Inject]
        public IBundledTexturesLibrary bundledTextureLibrary { get; set; }

        [Inject]
        public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

        [Inject]
        public IInputService inputService { get; set; }

        public GameObject LoadingScreenGO;
        public UITexture LoadingScreenBackground;
        public UILabel LoadingScreenLabel;
        /// <summary>
        /// The placeholders are player A, player B and the localized map-type text.
        /// </summary>
        public string MatchCaptionFormat = "{0}\nVS\n{1}\n\n{2}:";
        public UITexture Map;
        public LocalizedLabel mapNameLabel;
        public UITexture p1Texture;
        public UITexture p2Texture;
        public LocalizedLabel p1Name;
        public LocalizedLabel p2Name;
        public LocalizedLabel p1LevelLabel;
        public LocalizedLabel p2LevelLabel;
        public WidgetColorGroupView p1ColorItems;
        public WidgetColorGroupView p2ColorItems;
        public UILabel TipLabel;

        public BasePresentableView presentableView;

        public GameObject specialPrefabParent;

        public InputDetectable tapToContinueInputDetectable;

        private GameTips gameTips;
        /// <summary>
        /// Set by Show and cleared by Hide, so the auto-hide coroutine only acts while the screen
        /// is shown.
        /// </summary>
        private bool isVisible;

        protected override void Start()
        {
            gameTips = new GameTips();
            // This listener clears the input filter on a tap. It is removed in OnDestroy.
            tapToContinueInputDetectable.inputClickSignal.AddListener(OnContinueClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (tapToContinueInputDetectable != null)
            {
                tapToContinueInputDetectable.inputClickSignal.RemoveListener(OnContinueClicked);
            }
        }

        //always check for map id
        //show elements if map for map loaded
        //else, disable everything map related and clean up, just show tip
        public void Show(string playerA, string playerB, Color playerAColor, Color playerBColor, string p1Level, string p2Level, string mapId, string mapName, string missionPrefabName)
        {
            string msgCaption = string.Format(MatchCaptionFormat, playerA, playerB, Localization.Get("Map Type"));
            string msgTip = Localization.Get(gameTips.GetTip("Match"));

            backButtonVisiblitySignal.Dispatch(false);
            LoadingScreenGO.SetActive(true);
            p1Name.SetLabel(playerA);
            p2Name.SetLabel(playerB);
            p1ColorItems.SetColor(playerAColor);
            p2ColorItems.SetColor(playerBColor);
            p1LevelLabel.SetLabel(p1Level);
            p2LevelLabel.SetLabel(p2Level);

            // Each label is only enabled and filled when its text is non-empty.
            LoadingScreenLabel.enabled = !string.IsNullOrEmpty(msgCaption);
            if (LoadingScreenLabel.enabled)
            {
                LoadingScreenLabel.text = msgCaption;
            }

            TipLabel.enabled = !string.IsNullOrEmpty(msgTip);
            if (TipLabel.enabled)
            {
                TipLabel.text = msgTip;
            }

            if (!string.IsNullOrEmpty(mapId))
            {
                Map.gameObject.SetActive(true);
                // The old map texture is cleared before the asynchronous load, so a previous
                // match's map does not show while the new one loads.
                Map.mainTexture = null;
                bundledTextureLibrary.LoadMapTexture(mapId, (Texture2D tex) =>
                {
                    Map.mainTexture = tex;
                });
                mapNameLabel.SetLabel(mapName);
            }
            else
            {
                Map.gameObject.SetActive(false);
            }

            if (!string.IsNullOrEmpty(missionPrefabName))
            {
                // Existing children are destroyed first so that repeated Show calls do not stack
                // several comic prefabs.
                GameObjectUtil.DestroyAllChildren(specialPrefabParent.transform);
                var specialPrefab = Resources.Load<GameObject>("Prefabs/UI/FTUEComic/" + missionPrefabName);
                NGUITools.AddChild(specialPrefabParent, specialPrefab);
            }

            presentableView.PresentView(true);
            isVisible = true;
            // The match HUD overlay is turned on while loading. SetTapToContinue turns it back
            // off.
            var matchHudView = (MatchHudPresentableView)UINavigationController.ViewByViewId(ViewId.MATCHHUD).view;
            matchHudView.SetOverlayActive(true);
            // The tap target stays hidden until SetTapToContinue enables it.
            tapToContinueInputDetectable.gameObject.SetActive(false);
        }

        public void SetTapToContinue()
        {
            //Done to ensure continue click is caught on turn generation events.
            inputService.SetInputFilter((GameObject go) =>
            {
                // The filter returns false only for the tap-to-continue object and true for
                // everything else. It stays in place until OnContinueClicked clears it.
                return go != tapToContinueInputDetectable.gameObject;
            });

            tapToContinueInputDetectable.gameObject.SetActive(true);
            var matchHudView = (MatchHudPresentableView)UINavigationController.ViewByViewId(ViewId.MATCHHUD).view;
            matchHudView.SetOverlayActive(false);
            StartCoroutine(AutoHideAfterDelay());
        }

        bool InputFilter(GameObject go)
        {
            return go == tapToContinueInputDetectable.gameObject;
        }

        IEnumerator AutoHideAfterDelay()
        {
            // If the player has not tapped within the configured delay, a click is simulated, but
            // only when the screen has not already been hidden.
            yield return new WaitForSeconds(GameProperties.matchLoadingScreenAutoHideDelay);
            if (isVisible)
            {
                tapToContinueInputDetectable.OnClick();
            }
        }

        void OnContinueClicked(InputDetectable input)
        {
            inputService.ClearCurrentFilter();
        }

        /// <summary>
        /// Textures are dropped and the comic children destroyed, so nothing from this match
        /// lingers after hiding.
        /// </summary>
        public void Hide()
        {
            presentableView.HideView(true);
            Map.mainTexture = null;
            LoadingScreenBackground.mainTexture = null;
            GameObjectUtil.DestroyAllChildren(specialPrefabParent.transform);
            isVisible = false;
        }
    }
}
