/*
 * Binds a BuildingModel to the map's existing building GameObject at the model's tile. Views are
 * added when that object has no mediator yet, and creation then waits for a mediator, initialises
 * it and registers the model with the object. Destruction unregisters the model and strips
 * components through the base class, leaving the GameObject in place.
 */
namespace RalveZa
{
    using UnityEngine;
    using System.Collections;

    public class BuildingGameObjectService :
        BaseTerrainGameObjectService<BuildingModel>
    {
        [Inject] public IPlayerColorService playerColorService { get; set; }

        public override IEnumerator CreateNewGameObject(CreateGameObjectRequest<BuildingModel> request)
        {
            // The building index is built lazily on the first creation.
            if (!initialized)
            {
                LateInit();
            }

            Point2 tilePosition = request.modelInstance.currentTile.position;
            GameObject buildingGO = GetBuildingGO(tilePosition);
            if (buildingGO == null)
            {
                // Creation ends here without setting request.createdGameObject.
                Logger.Warn("Tile doesn't not have an associated data model");
                yield break;
            }

            BuildingMediator mediator = buildingGO.GetComponent<BuildingMediator>();
            // No mediator means the object is fresh or was stripped by PrepareForDestruction, so
            // its views are added again.
            if (mediator == null)
            {
                buildingGO.AddComponent<BuildingView>();
                // The animator stays off until initialisation and colouring are done, and is
                // turned on again at the end.
                buildingGO.GetComponent<Animator>().enabled = false;

                // Only a model whose id is "radar" also gets a LootBuildingView.
                if (request.modelInstance.id == "radar")
                {
                    buildingGO.AddComponent<LootBuildingView>();
                }

                // Nothing here adds a BuildingMediator, so the loop polls once per frame until one
                // appears after the views were added.
                while ((mediator = buildingGO.GetComponent<BuildingMediator>()) == null)
                {
                    yield return null;
                }
            }

            yield return StartCoroutine(mediator.Init(request.modelInstance));
            // A building view may lack an indicator, in which case the indicator updates are
            // skipped.
            UnitIndicator unitIndicator = mediator.view.unitIndicator;
            if (unitIndicator != null)
            {
                unitIndicator.UpdateAllIndicators(request.modelInstance.associatedUnitBuilding.hp);
                unitIndicator.UpdateVipIndicator(request.modelInstance.associatedUnitBuilding.isVip, request.isCurrentPlayer);
                unitIndicator.SetUnitIndicatorVisible(request.initialVisibility);
            }
            // The model is registered only after the mediator has been initialised.
            request.createdGameObject = AddGameObject(request.modelInstance, buildingGO);
            playerColorService.UpdatePlayerColor(mediator.view);
            mediator.view.animator.enabled = true;
            // This reverses the hiding of children done in PrepareForDestruction.
            foreach (Transform child in buildingGO.transform)
            {
                child.gameObject.SetActive(true);
            }
        }

        public override IEnumerator DestroyGameObject(BuildingModel key)
        {
            GameObject buildingGO = this.GetGameObject(key);
            if (buildingGO != null)
            {
                // The entry is removed before stripping, so GetGameObject stops returning it; an
                // unknown key does nothing.
                this.gameObjects.Remove(key);
                this.PrepareForDestruction(key, buildingGO);
            }
            yield break;
        }
    }
}
