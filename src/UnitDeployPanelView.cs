/*
 * Slides a UI panel between an open and a closed position, fills its grid with deploy buttons for
 * units, and reports clicks through a signal. Open and Close start a curve-driven coroutine. Close
 * can be suppressed for a while through a time stamp set by PreventMenuFromChangingState. ShowMenu
 * clears the grid, waits a frame, opens the panel and adds one button per unit, disabling those
 * already deployed from HQ or too costly. Width checks on the icon count decide whether to hide
 * player controls and whether scrolling is needed.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class UnitDeployPanelView : View
    {
        [Inject]
        public IComponentedUnitFactory          componentedUnitFactory { get; set; }
        [Inject]
        public FactoryButtonSelectedSignal      factoryButtonSelectedSignal { get; set; }
        [Inject]
        public SetPlayerControlsVisibilitySignal setPlayerControlsVisibilitySignal { get; set; }

        public GameObject               unitDetailPrefab;
        public GameObject               actionDetailPrefab;
        public UIScrollView             scrollView;
        public UIGrid                   menuContainer;

        public AnimationCurve           showHideCurve;
        [Range(0,1)]
        public float                    showHideDuration = 0.3f;

        /// <summary>
        /// Deploy buttons keyed by their GameObject; ClearMenu uses it to unhook click listeners
        /// before the grid children are destroyed.
        /// </summary>
        public Dictionary<GameObject, UnitDeployCellView>   buttons = new Dictionary<GameObject, UnitDeployCellView>();

        public bool             isOpen { get; private set; }
        public UnitDeployCellView activeButton { get; private set; }

        private Vector3         openPosition;
        private Vector3         closePosition;
        /// <summary>
        /// Time.time until which Close is refused and IsPreventedFromChangingState returns true.
        /// </summary>
        private float           dismissTimer;
        private Coroutine       animRoutine;
        
        protected override void Start()
        {
            base.Start();
            openPosition = this.transform.localPosition;
            // The closed position sits one grid cell height below the open one; for example, a
            // cellHeight of 120 puts it 120 units lower. The panel starts closed.
            closePosition = this.transform.localPosition - new Vector3(0.0f, menuContainer.cellHeight, 0.0f);
            this.transform.localPosition = closePosition;
        }

        public void PreventMenuFromChangingState(float duration)
        {
            // Each call replaces the deadline, so a shorter lock can end an earlier, longer one.
            dismissTimer = Time.time + duration;
        }

        public bool IsPreventedFromChangingState()
        {
            if (Time.time < dismissTimer)
            {
                return true;
            }
            return false;
        }

        public void Open()
        {
            if (isOpen) return;
            
            // Open and Close keep the running PlayAnim so an earlier slide is stopped before the
            // new one starts.
            if (animRoutine != null) this.StopCoroutine(animRoutine);
            isOpen = true;
            animRoutine = StartCoroutine(PlayAnim(closePosition, openPosition, showHideCurve, false));
        }
        
        public void Close(bool clearOnFinish)
        {
            // Open has no such check, so the lock blocks only closing.
            if (this.IsPreventedFromChangingState())
            {
                return;
            }

            if (!isOpen) return;

            // Shows the player controls again after HideEndTurnIfNeeded may have hidden them.
            setPlayerControlsVisibilitySignal.Dispatch(true);

            if (animRoutine != null) this.StopCoroutine(animRoutine);
            isOpen = false;
            
            
            animRoutine = StartCoroutine(PlayAnim(openPosition, closePosition, showHideCurve, clearOnFinish));
        }

        /// <summary>
        /// Each frame, it maps elapsed time to a 0..1 value, shapes it with the curve and
        /// interpolates the position. The loop ends before u reaches 1, so the line after it snaps
        /// to endPos; with a duration of 0 the panel jumps straight there.
        /// </summary>
        private IEnumerator PlayAnim(Vector3 startPos, Vector3 endPos, AnimationCurve curve, bool clearOnFinish)
        {
            float timeElapsed = 0.0f;
            while (timeElapsed < showHideDuration)
            {
                float u = Mathf.Clamp01(timeElapsed / showHideDuration);
                float curveU = curve.Evaluate(u);
                Vector3 pos = Vector3.Lerp(startPos, endPos, curveU);
                this.transform.localPosition = pos;
                
                yield return null;
                timeElapsed += Time.deltaTime;
            }
            
            this.transform.localPosition = endPos;

            if (clearOnFinish)
            {
                ClearMenu();
            }
        }

        public IEnumerator ShowMenu(List<ComponentedUnitModel> units, List<string> hqDeployedUnits, int playerFunds, IBundledTexturesLibrary bundledTextureLibrary)
        {
            ClearMenu();
            yield return null;
            
            //we have to be delayed one frame for ClearMenu to finish. Keeping it sync causes inconsistent result
            if (!isOpen)
            {
                Open();
            }
            
            activeButton = null;
            foreach(ComponentedUnitModel unit in units )
            {
                GameObject unitDetailGo = NGUITools.AddChild(menuContainer.gameObject, unitDetailPrefab);
                UnitDeployCellView unitButton = unitDetailGo.GetComponent<UnitDeployCellView>();
                int unitCost = unit.deployCost;
                unitButton.Init(unit, unitCost, bundledTextureLibrary);
                unitButton.inputDetectable.inputClickSignal.AddListener(OnUnitSelected);
                // A unit is disabled if its id is in hqDeployedUnits, or otherwise if funds are
                // below its cost; for example, funds of 200 and a cost of 250 disable it.
                if(hqDeployedUnits.Contains(unit.id))
                {
                    unitButton.SwitchToDisabledState();
                }
                else if(playerFunds < unitCost)
                {
                    unitButton.SwitchToDisabledState();
                }

                // Add throws on a repeated key; each key here is a newly created GameObject, and
                // ClearMenu emptied the dictionary first.
                buttons.Add(unitButton.gameObject, unitButton);  
            }

            menuContainer.Reposition();
            scrollView.ResetPosition();
        }
        
        private void OnUnitSelected(InputDetectable input)
		{
			UnitDeployCellView selectedButton = input.gameObject.GetComponent<UnitDeployCellView>();
            activeButton = selectedButton;
            factoryButtonSelectedSignal.Dispatch(selectedButton.unit);
        }
		
		public void ClearMenu()
        {
            foreach(UnitDeployCellView button in buttons.Values)
            {
                button.inputDetectable.inputClickSignal.RemoveListener(OnUnitSelected);
            }
            buttons.Clear();

            // Destroys every grid child, including the action cells added by the mediator, which
            // buttons does not track.
            GameObjectUtil.DestroyAllChildren(menuContainer.transform);

            // Reverses any earlier DisableScrolling.
            scrollView.enabled = true;
        }

        public void HideEndTurnIfNeeded(int numIconsUsed) {
            float offsetEndWidth = 400;
            float scrollWidth = scrollView.GetComponent<UIPanel>().width;
            float spacePerCell = menuContainer.cellWidth;
            
            // Hides player controls when the icons need more than the panel width minus 400; for
            // example, with width 1200 and cellWidth 150 they are hidden from 6 icons up (900 >
            // 800). This method never shows them again; Close does that.
            if (numIconsUsed * spacePerCell > scrollWidth - offsetEndWidth) {
                setPlayerControlsVisibilitySignal.Dispatch(false);
            }
        }

        public void DisableScrollingIfNotNeeded(int numIconsUsed)
        {
            StartCoroutine(DisableScrolling(numIconsUsed));
        }

        private IEnumerator DisableScrolling(int numIconsUsed)
        {
            // Waits one frame before reading the panel width. Scrolling is turned off when all
            // icons fit; for example, 5 × 150 = 750 < 1200.
            yield return null;
            float widthOfPanel = scrollView.GetComponent<UIPanel>().width;
            float spacePerCell = menuContainer.cellWidth;
            
            if (numIconsUsed * spacePerCell < widthOfPanel) {
                scrollView.enabled = false;
            }
        }
    }
}
