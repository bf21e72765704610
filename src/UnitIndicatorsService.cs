/*
 * Keeps one UnitIndicator per unit model and drives its display: health bar damage previews,
 * attack preview icons, tile highlights, point previews, speech and ready markers, and an effect
 * animation. CreateUnitIndicator instantiates the prefab under a tagged container and registers
 * the indicator, and DestroyUnitIndicator unregisters and destroys it. Per-unit methods find
 * nothing for a unit that was never registered. Several of them return quietly in that case, while
 * SetDamagePreviewOnUnit and ShowAttackPreviewIcons log an error. As a Strange View it is a
 * MonoBehaviour, which lets it start coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;


namespace RalveZa
{
    public class UnitIndicatorsService : View, IUnitIndicatorsService
    {
        [Inject]
        public IGameObjectService<UnitModel> unitViewService{ get; set; }

        [Inject]
        public IGameObjectService<LootModel> lootGameObjectService{ get; set; }

        [Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
        public TileHighlightsView tileHighlightsView{ get; set; }

        public GameObject unitIndicatorsPrefab;
        public GameObject lootIndicatorsPrefab;

        /// <summary>
        /// Found by tag on the first CreateUnitIndicator and cached. While no tagged object exists
        /// it stays null, and creation returns null.
        /// </summary>
        private Transform indicatorsContainer;
        /// <summary>
        /// One indicator per unit. Dictionary.Add in CreateUnitIndicator throws if the unit already
        /// has an entry, so DestroyUnitIndicator has to run before re-creating one.
        /// </summary>
        private Dictionary<UnitModel, UnitIndicator> indicators = new Dictionary<UnitModel, UnitIndicator>();

        public UnitIndicatorsService() : base()
        {
        }
            
        public GameObject CreateUnitIndicator(UnitIndicator indicatorView)
        {
            if (indicatorsContainer == null)
            {
                indicatorsContainer = GameObjectUtil.GetTaggedGameObjectWithComponent<Transform>("IndicatorsContainer");
            }
            // With no container, the indicator is not registered and the unit gets no entry.
            if (indicatorsContainer == null)
            {
                return null;
            }

            // NGUITools.AddChild instantiates the prefab as a child of the container. Only the new
            // object's UnitIndicatorContainerView is kept, on the indicator; the object itself is
            // returned but not stored here.
            var indicatorGO= NGUITools.AddChild(indicatorsContainer.gameObject, unitIndicatorsPrefab);
            indicatorView.indicatorContainer = indicatorGO.GetComponent<UnitIndicatorContainerView>();

            indicators.Add(indicatorView.associatedUnit, indicatorView);

            return indicatorGO;
        }

        public void DestroyUnitIndicator(UnitIndicator indicatorView)
        {
            if (indicatorView != null)
            {
                // Null is ignored. The entry is removed by associatedUnit, and the object
                // destroyed is the indicator's own indicatorGO.
                indicators.Remove(indicatorView.associatedUnit);
                GameObject.Destroy(indicatorView.indicatorGO);
            }
        }

        public UnitIndicator GetUnitIndicator(UnitModel unitModel)
        {
            UnitIndicator unitIndicator = null;
            indicators.TryGetValue(unitModel, out unitIndicator);

            return unitIndicator;
        }

        /// <summary>
        /// Run as a coroutine, it waits one frame at a time until the indicator's container is set,
        /// then applies the given hp. An unknown unit only logs a warning.
        /// </summary>
        public IEnumerator UpdateAllIndicatorsForUnit(UnitModel unitModel, int unitHp)
        {
            UnitIndicator indicator;
            if (indicators.TryGetValue(unitModel, out indicator))
            {
                while (indicator.indicatorContainer == null)
                {
                    yield return new WaitForEndOfFrame();
                }

                indicator.UpdateAllIndicators(unitHp);
            }
            else
            {
                Logger.Warn("Could not find indicator for unit " + unitModel);
            }
        }

        public void SetDamagePreviewOnUnit(UnitModel unit, int damage)
        {
            // The preview is capped at the remaining hp. With hp 10 and damage 15, the new hp is 0
            // and the preview is 10; with damage 4, the new hp is 6 and the preview is 4.
            var attackedUnitNewHp = Mathf.Max(0, unit.hp - damage);
            var attackedUnitDamagePreview = unit.hp - attackedUnitNewHp;

            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                Logger.Error("Could not find indicator for unit: " + unit);
                return;
            }
            unitIndicator.healthBar.UpdateHealthBarWithDamage(attackedUnitNewHp, attackedUnitDamagePreview);
        }

        public void HideDamagePreviewOnUnit(UnitModel unit)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }
            // Redraws the bar without the damage preview.
            unitIndicator.healthBar.UpdateHealthBar();

        }

        public void SetAttackIndicatorOnUnit(UnitModel unit, bool active, int damage)
        {
            // Works directly on the tile at the unit's current position, with no indicator lookup,
            // so it also applies to units without an indicator.
            tileHighlightsView.SetHighlightActive(unit.currentTile.position, active);
        }

        public void ShowEffectiveAttackAwesome(UnitModel unit)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }

            // The animator object is activated and the "awesome" state restarts at time 0 on layer
            // 0. Update(0) applies that pose at once, and WaitUntilDone then hides the object.
            unitIndicator.indicatorContainer.effectiveAttackAnimator.gameObject.SetActive(true);
            unitIndicator.indicatorContainer.effectiveAttackAnimator.Play("awesome", 0, 0f);
            unitIndicator.indicatorContainer.effectiveAttackAnimator.Update(0f);
            StartCoroutine(WaitUntilDone(unitIndicator.indicatorContainer.effectiveAttackAnimator));
        }

        IEnumerator WaitUntilDone(Animator animator)
        {
            // Polls each frame until layer 0 is in the "hidden" state. Until then the object stays
            // active and the coroutine keeps running.
            while (!animator.GetCurrentAnimatorStateInfo(0).IsName("hidden")) 
            {
                yield return null;
            }
            animator.gameObject.SetActive(false);
        }

        public void ShowAttackPreviewIcons(UnitModel unit, bool isKillShot, bool isEffectiveShot = false)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                Logger.Error("Could not find indicator for unit: " + unit);
                return;
            }
            unitIndicator.indicatorsOnTile.attackPreviewIcons.ShowPreviewIcons(isKillShot, isEffectiveShot);
        }

        public void HideAttackPreviewIcons(UnitModel unit)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }
            unitIndicator.indicatorsOnTile.attackPreviewIcons.HidePreviewIcons();
        }

        public void RemoveAttackIndicatorOnUnit(UnitModel unit)
        {
            this.SetAttackIndicatorOnUnit(unit, false, -1);
        }

        public void TogglePointsPreview(UnitModel unit, bool visible)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }

            if (visible)
            {
                // The unit with id "hq" shows the text "VICTORY" instead of its point value.
                if (unit.id == "hq")
                {
                    unitIndicator.indicatorsOnTile.pointsPreview.ShowText("VICTORY");
                }
                else
                {
                    unitIndicator.indicatorsOnTile.pointsPreview.ShowPointsPreview(unit.pointValue);
                }


            }
            else
            {
                unitIndicator.indicatorsOnTile.pointsPreview.Hide();
            }

        }

        public void ToggleSpeechIndicatorAll(bool visible)
        {
            // Applies to every registered indicator, including the ones whose creation returned an
            // object.
            foreach (var indicator in indicators.Values)
            {
                indicator.indicatorsOnTile.speechIndicator.SetVisible(visible);
            }
        }

        public void ToggleSpeechIndicator(UnitModel unit, bool visible)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }

            unitIndicator.indicatorsOnTile.speechIndicator.SetVisible(visible);

        }

        public void SetUnitReadyState(UnitModel unit, bool active)
        {
            UnitIndicator unitIndicator;
            if (!indicators.TryGetValue(unit, out unitIndicator))
            {
                return;
            }
            // Toggles the ready marker object directly via SetActive.
            unitIndicator.indicatorsOnTile.unitReadyIndicator.SetActive(active);
        }
    }
}
