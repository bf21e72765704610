/*
 * Builds a unit's scene object in steps. It loads the prefab for the unit's visual id and
 * instantiates a base object under the owner's player object or a given transform. It creates the
 * model instance under the base's model marker and registers the base object, waits for the end of
 * the frame, and then initialises the mediator, views, indicators, layer, colour and graphics
 * options. The model object stays inactive until after mediator initialisation. Destruction runs
 * the base cleanup first and then returns the model instance to the prefab service unless the unit
 * isDravavik.
 */
namespace RalveZa
{
    using System.Collections;
    using UnityEngine;
    using System;
    using System.Linq;
    using System.Text;

    public class MatchUnitGameObjectService : GameObjectService<UnitModel>
    {
        [Inject] public IUnitPrefabService unitPrefabService { get; set; }
        [Inject] public IShaderLibraryService shaderLibrary { get; set; }
        [Inject] public IGameObjectService<PlayerStateModel> playerStateService { get; set; }
        [Inject] public IPlayerColorService playerColorService { get; set; }
        [Inject] public ICurrentMatchService currentMatchService { get; set; }
        [Inject] public IGraphicsOptionsService graphicsOptionsService { get; set; }

        public GameObject unitBasePrefab;
        public GameObject dropShadowPrefab;

        public override IEnumerator CreateNewGameObject(CreateGameObjectRequest<UnitModel> request)
        {
            UnitModel unitModel = request.modelInstance;
            string visualId = unitModel.componentedUnit.GetVisualId();
            // The prefab must be loaded before CreateUnitInstance can build from it below.
            yield return StartCoroutine(unitPrefabService.LoadUnitPrefabCoroutine(visualId));

            GameObject unitBaseGO = Instantiate(unitBasePrefab) as GameObject;
            if (request.ownerTransform == null)
            {
                // This relies on the owner's player object having been created earlier through
                // playerStateService.
                GameObject playerGO = this.playerStateService.GetGameObject(request.modelInstance.owner);
                unitBaseGO.transform.parent = playerGO.transform;
            }
            else
            {
                unitBaseGO.transform.parent = request.ownerTransform;
            }
            unitBaseGO.transform.position = request.initialPosition;
            unitBaseGO.transform.localRotation = Quaternion.identity;
            // The scale comes from the prefab, while the rotation is reset relative to the new
            // parent.
            unitBaseGO.transform.localScale = unitBasePrefab.transform.localScale;
            unitBaseGO.SetActive(true);

            UnitView unitView = unitBaseGO.GetComponent<UnitView>();
            GameObject unitGO = unitPrefabService.CreateUnitInstance(visualId, unitView.modelMarker);
            GameObject effectsContainer = new GameObject("effects");
            GameObjectUtil.AddChild(unitView.gameObject, effectsContainer);
            unitView.effectsContainer = effectsContainer;
            // The model stays hidden until the mediator is initialised and visibility is applied.
            unitGO.SetActive(false);
            unitView.modelGameObject = unitGO;

            // The unit is registered before the wait, so GetGameObject finds it while the
            // coroutine is suspended.
            AddGameObject(unitModel, unitBaseGO);
            request.createdGameObject = unitBaseGO;
            yield return new WaitForEndOfFrame();

            // UnitMediator is fetched only after the end-of-frame wait.
            var unitMediator = unitBaseGO.GetComponent<UnitMediator>();
            yield return StartCoroutine(unitMediator.Init(unitModel));
            unitView.SetVisibility(request.initialVisibility);
            unitGO.SetActive(true);

            unitView.unitIndicator.UpdateAllIndicators(unitModel.hp);
            unitView.unitIndicator.UpdateVipIndicator(unitModel.isVip, request.isCurrentPlayer);
            unitView.unitIndicator.SetUnitIndicatorVisible(request.initialVisibility);

            // This runs after the view's containers are assigned, because the drop shadow is
            // parented to effectsContainer.
            this.AddMissingComponents(unitGO, unitView);

            var rangeView = unitBaseGO.GetComponent<UnitRangeView>();
            rangeView.Init(unitModel);

            var movementView = unitBaseGO.GetComponent<UnitMovementView>();
            movementView.Init();

            var deployUnloadView = unitBaseGO.GetComponent<UnitDeployOrUnloadView>();
            deployUnloadView.Init(unitView);

            // Only the model hierarchy gets this layer; the effects container and drop shadow sit
            // under the base object and keep their own.
            GameObjectUtil.SetLayerRecursive(unitGO, LayerMask.NameToLayer("game.units"));
            playerColorService.UpdatePlayerColor(unitView);

            this.graphicsOptionsService.SetOptionsForUnit(unitGO);
        }

        private void AddMissingComponents(GameObject unitGO, UnitView unitView)
        {
            UnitAnimationEventSignals animationEventSignals = unitGO.GetComponent<UnitAnimationEventSignals>();
            if (animationEventSignals == null)
            {
                // Signals and a shadow are added only when the prefab lacks
                // UnitAnimationEventSignals; a prefab that already has it gets no shadow, and
                // unitView.animationEventSignals is not assigned here.
                unitView.animationEventSignals = unitGO.AddComponent<UnitAnimationEventSignals>();
                CreateDropShadows(unitView);
            }
        }

        private void CreateDropShadows(UnitView unitView)
        {
            Bounds unitBounds = unitView.prefabSettings.visualSettings.boundingBox;
            // The shadow scale is the larger horizontal size of the bounding box.
            float greaterValue = Mathf.Max(unitBounds.size.x, unitBounds.size.z);

            // E.g. a 1.2 x 0.4 footprint gives 1.2, clamped to 0.75; 0.1 becomes 0.25.
            greaterValue = Mathf.Clamp(greaterValue, 0.25f, 0.75f);

            GameObject unitDropShadowPrefab = Instantiate(this.dropShadowPrefab) as GameObject;
            unitDropShadowPrefab.name = "unit_shadow";
            unitDropShadowPrefab.transform.parent = unitView.effectsContainer.transform;
            // The local position and rotation are copied after parenting, so they are relative to
            // the effects container.
            unitDropShadowPrefab.transform.localPosition = dropShadowPrefab.transform.localPosition;
            unitDropShadowPrefab.transform.localRotation = dropShadowPrefab.transform.localRotation;
            unitDropShadowPrefab.transform.localScale = Vector3.one * greaterValue;

            unitView.dropShadow = unitDropShadowPrefab;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // E.g. two units give "Instanced Units (2): " then a line for each unit, each starting
            // with " - ".
            sb.AppendFormat("Instanced Units ({0}): \n - {1}\n", this.gameObjects.Count, string.Join("\n - ", gameObjects.Keys.Select(k => k.ToString()).ToArray()));

            return sb.ToString();
        }

        protected override void PrepareForDestruction(UnitModel key, GameObject goToDestroy)
        {
            // Base cleanup runs before the model instance is handed back.
            base.PrepareForDestruction(key, goToDestroy);

            // Just clears the prefab from the child container
            if (!key.isDravavik)
            {
                UnitView unitView = goToDestroy.GetComponent<UnitView>();
                // Takes the first child of modelMarker, the marker that CreateNewGameObject passed
                // to CreateUnitInstance.
                GameObject prefab = unitView.modelMarker.transform.GetChild(0).gameObject;
                this.unitPrefabService.DestroyUnit(prefab);
            }
        }
    }
}
