using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    /// <summary>
    /// Runs in edit mode so the pip layout can be previewed in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class UnitUpgradesCorpBarView : View
    {

        //Componented Component Public References//
        [Inject] public ITravelTrailsService trailsService { get; set; }

        //Component Public References//
        public UIWidget corpHQSpriteContainer;
        public UpgradeLevelBadgeView corpLevelBadge;

        [Header("Bar & Pips")]
        public UnitUpgradesCorpLevelPipView pipPrefab;
        public UIWidget pipContainerWidget;

        [Range(0, 20)]
        public int pipSpacing = 0;

        public Transform pipAnimStartTransform;
        public Transform pipAnimEndTransform;

        [Header("Editor Debug")]
        [MinMaxSlider(0, 20)]
        public Vector2 debugPreviewValues;

        [Range(0, 1)]
        public float delayBetweenPipsForUpgradeAnim = 0.05f;

        [Range(0, 1)]
        public float trailImpactShakeIntensity = 0.3f;

        //Component Public Properties//
        public int currentNumPipsFilled { get; private set; }
        public int numPipsTotal { get; private set; }
        public ComponentedUnitModel associatedModel { get; private set; }

        public int upgradedNumPipsTotal { get; set; }
        public ComponentedUnitModel upgradedAssociatedModel { get; set; }


        //Component Private Methods//
        protected override void Awake()
        {
            if (Application.isPlaying) base.Awake();
        }

        //Component Public Methods//
        public void Init(ComponentedUnitModel hqBuilding, int xpCollectedRelative, int xpRequiredRelative)
        {
            associatedModel = hqBuilding;
            corpLevelBadge.UpdateValues(hqBuilding.upgrade_level);
            InitializeBarPips(xpCollectedRelative, xpRequiredRelative);
        }

        public void InitializeBarPips(int pipsFilled, int totalPips)
        {
            currentNumPipsFilled = pipsFilled;
            numPipsTotal = totalPips;
            UpdateBarPips(pipsFilled, totalPips);
        }

        public void UnitUpgradedPipAdded()
        {
            StartCoroutine(UnitUpgradedPipAddedCoroutine());
        }

        /// <summary>
        /// Fills the next pip. If that fills the bar, every pip bursts, fires a trail to the HQ
        /// sprite and resets, and then any pending upgraded model is applied.
        /// </summary>
        IEnumerator UnitUpgradedPipAddedCoroutine()
        {
            //Update the pips//
            var pips = pipContainerWidget.GetComponentsInChildren<UnitUpgradesCorpLevelPipView>();
            
            //Animate the pips filling in and then play a burst (one by one)//
            var nextPipIndex = currentNumPipsFilled;

            //If the pip is empty then actually play an animation//
            if (nextPipIndex < pips.Length)
            {
                var pipToAdd = pips[nextPipIndex];

                //Disable the fulfilled pip effect until the animation is over//
                pipToAdd.SetToHighlighted(false);

                //Set to the Filled amount that we expect to be filled//
                currentNumPipsFilled++; 


                //Setup the Transform Animation//
                pipAnimEndTransform.position = pipToAdd.transform.position;
                // The constraint moves the pip from the start to the end transform as its weight
                // goes from 0 to 1, driven by the "fill" clip.
                pipToAdd.transformConstraint.enabled = true;
                pipToAdd.transformConstraint.weight = 0;
                pipToAdd.transformConstraint.target1 = pipAnimStartTransform;
                pipToAdd.transformConstraint.target2 = pipAnimEndTransform;
                pipToAdd.transformConstraint.UpdateNow();

                //Play the Pip Fill Animation//
                var pipAnimator = pipToAdd.presentableView.animator;
                pipAnimator.Play("fill", 0, 0f);

                // Play only takes effect on a later frame, so first wait for "fill" to become the
                // current state and then wait for it to end.
                while (!pipAnimator.GetCurrentAnimatorStateInfo(0).IsName("fill")) { yield return null; }
                while (pipAnimator.GetCurrentAnimatorStateInfo(0).IsName("fill")) { yield return null; }

                yield return new WaitForSeconds(delayBetweenPipsForUpgradeAnim);

                //Set the pip - unless all pips have been filled, in which case we want to play a burst//
                if (currentNumPipsFilled < numPipsTotal) pipToAdd.SetToFilled();

                //Finish the transform animation so that the pip ends up at the right place//
                pipToAdd.transformConstraint.enabled = false;
            }
            else
            {
                Logger.Warn("UnitUpgradesCorpBarView: Adding more pips that the bar can hold");
            }


            //Burst pips color if the bar is full//
            if (currentNumPipsFilled >= numPipsTotal)
            {
                foreach (var pip in pips)
                {
                    //Animate the fill rate//
                    pip.SetToHighlighted();
                    pip.PlayBurstParticles();

                    yield return new WaitForSeconds(delayBetweenPipsForUpgradeAnim);
                }

                //Now when the trails start impacting the crate, also burst particles in order to have a nice animation effect//
                UnitUpgradesMenuView upgradesMenu = GetComponentInParent<UnitUpgradesMenuView>();
                WidgetShaker shaker = upgradesMenu.GetComponent<WidgetShaker>();

                foreach (var pip in pips)
                {
                    //Fire a trail to the HQ sprite//

                    //Instantiate a new game object as the source as opposed to the existing container//
                    GameObject sourceGO = NGUITools.AddChild(pip.gameObject);

                    if (trailsService != null)
                    {
                        trailsService.PlayTrail(
                        sourceGO, corpHQSpriteContainer.gameObject, TrailType.Points,
                        () =>
                        {
                            shaker.ShakeShakeRecursive(trailImpactShakeIntensity);
                        },
                        null, false, null);
                    }

                    //Pause until the pip reaches the other side//
                    yield return new WaitForSeconds(delayBetweenPipsForUpgradeAnim);

                    //Animate the pip out//
                    pip.SetToDefault();
                }

                // The bar is now empty; if no upgraded model is pending, it stays at the old total
                // with nothing filled.
                currentNumPipsFilled = 0;
            }


            //When the pips are finished, if we have an updated model, we need to update the bar and badge core componented data//
            if (upgradedAssociatedModel != null)
            {
                // The new level starts with 0 pips filled and the XP required at that level as its
                // total.
                Init(upgradedAssociatedModel, 0, upgradedNumPipsTotal);
                upgradedAssociatedModel = null;
                // -1 marks the total as spent; it is not read again until the next HQ request sets
                // it.
                upgradedNumPipsTotal = -1;
            }
            
        }



        //Component Public Methods//
        public void UpdateBarPips(int pipsFilled, int totalPips)
        {
            //Disable all existing pips//
            var pips = pipContainerWidget.GetComponentsInChildren<UnitUpgradesCorpLevelPipView>(true);
            foreach (var pip in pips) pip.gameObject.SetActive(false);

            // Example: container 200 wide, 5 pips, spacing 10 gives (200 - 40) / 5 = 32. Integer
            // division drops any remainder, and a total of 0 causes a divide-by-zero.
            int pipWidth = (pipContainerWidget.width - (totalPips - 1) * pipSpacing) / totalPips;
            // The pip is centred in its slot, so the first centre sits half a pip width from the
            // left edge.
            Vector3 positionPoints
                = new Vector3(pipWidth / 2, 0, 0);

           for (int j = 0; j < totalPips; j++)
           {
                UnitUpgradesCorpLevelPipView pip;
                
                //Instantiate if we don't have enough//
                if (j >= pips.Length)
                {
                    // Pips created here are kept and reused by later calls, which only activate as
                    // many as they need.
                    var _child = NGUITools.AddChild(pipContainerWidget.gameObject, pipPrefab.gameObject);
                    pip = _child.GetComponent<UnitUpgradesCorpLevelPipView>();
                }
                //Otherwise just take what we got//
                else
                {
                    pip = pips[j];
                    pip.gameObject.SetActive(true);
                }

                //Setup the pip//

                pip.transform.localPosition = positionPoints;
                pip.widget.width = pipWidth;
                GUIUtils.UpdateAnchorsInAllChildren(pip.gameObject);

                var widget = pip.widget;
                // Pips are counted from 1, so with 3 filled the indices 0 to 2 are Active.
                var colorID = j+1 <= pipsFilled ? ColorID.Active : ColorID.Default;
                widget.SetActiveColorSwatch(colorID);

               
                pip.presentableView.PresentView();

                positionPoints.x += pipWidth + pipSpacing;
            }
        }
        
    }
}
