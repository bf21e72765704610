/*
 * Presents a building game piece. Init runs as a coroutine that stores the model, makes the
 * prefab's materials unique and sets up loot behaviour for loot buildings. One frame later, and
 * only while the linked unit building is alive, it adds a health indicator and a visual-state
 * component. Damage goes either to the loot view or to the building's own animator, and zero or
 * negative health leads to destruction, which dispatches destruction signals and hands removal of
 * the game object to a service. CleanUp removes the components that Init adds, and it runs from
 * both Init and OnDestroy.
 */
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public class BuildingView : GamePieceView
    {
        [Inject]
        public IUnitIndicatorsService unitIndicatorsService { get; set; }

        [Inject]
        public BuildingDestroyedSignal buildingDestroyedSignal { get; set; }

        [Inject]
        public IShaderLibraryService shaderLibService { get; set; }

        [Inject]
        public IGameObjectService<BuildingModel> buidlingGameObjectService { get; set; }


        [Inject]
        public UnitDestroyedSignal unitDestroyedSignal { get; set; }

        public UnitIndicator unitIndicator { get; private set; }
        public BuildingModel associatedBuilding { get; private set; }
        public BuildingVisualStateView visualStateView { get; private set; }
        public BuildingPrefabSettings prefabSettings { get; private set; }
        public Animator animator { get; private set; }
        public LootBuildingView lootBuildingView { get; private set; }

        /// <summary>
        /// Must be started as a coroutine: the steps before the first yield run when it starts, and
        /// the indicator setup waits one frame. A null building throws before any state is set.
        /// </summary>
        public IEnumerator Init(BuildingModel building)
        {
            if (building == null)
                throw new ArgumentNullException("building");

            this.associatedBuilding = building;
            this.name = building.id;
            this.animator = GetComponent<Animator>();
            this.prefabSettings = GetComponent<BuildingPrefabSettings>();

            SetupVisuals();

            if (building.isLoot)
            {
                lootBuildingView = GetComponent<LootBuildingView>();
                lootBuildingView.Init(this);
            }

            // Removes any indicator or visual-state component left from an earlier Init before new
            // ones are added below.
            CleanUp();

            yield return null;
            // A building whose unit is already dead gets no indicator or visual-state view.
            if (!building.associatedUnitBuilding.IsAlive())
                yield break;

            unitIndicator = this.gameObject.AddComponent<UnitIndicator>();

            unitIndicator.Init(associatedBuilding.associatedUnitBuilding);
            unitIndicator.indicatorGO = unitIndicatorsService.CreateUnitIndicator(unitIndicator);
            // Keeps the indicator disabled while the object is inactive in the hierarchy.
            unitIndicator.enabled = gameObject.activeInHierarchy;

            visualStateView = this.gameObject.AddComponent<BuildingVisualStateView>();
            visualStateView.Init(this);
        }

        /// <summary>
        /// Relies on prefabSettings being assigned first in Init. Example: three visual parts where
        /// two share one material give a sharedMaterials array of two entries, because Distinct
        /// drops the repeat.
        /// </summary>
        private void SetupVisuals()
        {
            MaterialUtil.MakeMaterialsUniqueInObject(prefabSettings.gameObject);
            foreach (BuildingVisualPartInfo visualPart in prefabSettings.visualSettings.visualParts)
                visualPart.material = visualPart.transform.renderer.sharedMaterial;

            prefabSettings.visualSettings.sharedMaterials =
                prefabSettings.visualSettings.visualParts.Select(p => p.material).Distinct().ToArray();
        }



        public IEnumerator UpdateAllIndicatorsCoroutine()
        {
            // Needs the unitIndicator created by Init. Polls at each frame end until the
            // indicator's container exists, then refreshes health from the model rather than from
            // any value the caller passed.
            while (unitIndicator.indicatorContainer == null)
                yield return new WaitForEndOfFrame();

            UpdateHealthIndicator(associatedBuilding.associatedUnitBuilding.hp,
                                  associatedBuilding.associatedUnitBuilding.hpMax);
        }

        public void UpdateHealthIndicator(int updatedHP, int maxHp)
        {
            unitIndicator.UpdateHealthIndicator(updatedHP, maxHp);
        }

        public void SetOpenAnimationState(bool isOpen, bool forceToEnd = false)
        {
            if (animator == null || associatedBuilding.isLoot)
                return;

            // forceToEnd jumps layer 0 to the end of the open state (normalized time 1), so the
            // building shows fully open without playing the transition.
            animator.SetBool("is_open", isOpen);

            if (forceToEnd)
                animator.Play("open", 0, 1);
        }

        public override IEnumerator PlayDamagedAnimCoroutine(int newHealth, bool isEffectiveDamage)
        {
            if (isEffectiveDamage)
                unitIndicatorsService.ShowEffectiveAttackAwesome(associatedBuilding.associatedUnitBuilding);

            // Started without waiting, so the health refresh runs alongside the animations below.
            StartCoroutine(UpdateAllIndicatorsCoroutine());

            if (associatedBuilding.isLoot)
            {
                // For loot, newHealth 0 or -3 plays the loot destruction and 5 plays the loot
                // damage; the building's own animator is never used.
                if (newHealth <= 0)
                    yield return StartCoroutine(lootBuildingView.PlayDestroyedAnimCoroutine());
                else
                    yield return StartCoroutine(lootBuildingView.PlayDamagedAnimCoroutine(newHealth, isEffectiveDamage));

                yield break;
            }

            if (newHealth <= 0)
            {
                // The unit-destroyed signal goes out before the destruction coroutine, which in
                // turn dispatches the building-destroyed signal.
                unitDestroyedSignal.Dispatch(associatedBuilding.associatedUnitBuilding);
                yield return StartCoroutine(PlayDestroyedAnimCoroutine());
            }
            else
            {
                animator.Play("damaged", 0, 0);
                // The first loop waits until the animator reports the damaged state. Without it,
                // the second loop, which waits for that state to end, could finish at once on the
                // previous state.
                while (!animator.GetCurrentAnimatorStateInfo(0).IsName("damaged"))
                    yield return null;

                while (animator.GetCurrentAnimatorStateInfo(0).IsName("damaged"))
                {
                    yield return null;
                }
            }
        }

        public override IEnumerator PlayDestroyedAnimCoroutine()
        {
            // Removal is started but not awaited, and the method ends at once, so callers yielding
            // on it are not held until the game object is gone.
            StartCoroutine(buidlingGameObjectService.DestroyGameObject(associatedBuilding));
            buildingDestroyedSignal.Dispatch(associatedBuilding);

            yield break;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            CleanUp();
        }

        /// <summary>
        /// Called from Init before the indicator is created and again from OnDestroy; the indicator
        /// is destroyed only when one exists.
        /// </summary>
        public void CleanUp()
        {
            if (unitIndicator != null)
                GameObject.Destroy(unitIndicator);

            GameObject.Destroy(visualStateView);
        }
    }
}
