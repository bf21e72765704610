/*
 * Base for services that attach behaviour to building GameObjects that already exist inside the
 * map prefab, instead of instantiating new ones. A subclass calls LateInit on its first creation,
 * which indexes the prefab's building entries by an "x_y" key, and GetBuildingGO then finds the
 * object for a tile position. PrepareForDestruction undoes a creation by stripping the view and
 * mediator components and hiding the children, so the GameObject stays in the scene and can be
 * reused.
 */
namespace RalveZa
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class BaseTerrainGameObjectService<T> :
        GameObjectService<T> where T: IModel
    {
        public MatchSceneView matchSceneView;

        /// <summary>
        /// Set by LateInit; subclasses check it so the building index is built once, on first use,
        /// when matchSceneView is already assigned.
        /// </summary>
        protected bool initialized;

        protected Dictionary<string, GameObject> buildingGameObjects;

        public abstract override IEnumerator CreateNewGameObject(CreateGameObjectRequest<T> request);

        protected void LateInit()
        {
            initialized = true;
            // Dictionary.Add throws on a duplicate key, so two building entries with the same
            // coordinates make LateInit throw.
            buildingGameObjects = new Dictionary<string, GameObject>();
            MapPrefabReferencesContainer mapPrefabInstanceContainer =
                matchSceneView.mapPrefabInstance.GetComponent<MapPrefabReferencesContainer>();
            foreach (MapPrefabReferencesContainer.TileGameObject tileGO in mapPrefabInstanceContainer.buildings)
            {
                // The key format must match the one built in GetBuildingGO, e.g. x = 3, y = 7
                // gives "3_7".
                buildingGameObjects.Add(tileGO.x + "_" + tileGO.y, tileGO.gameObject);
            }
        }

        protected GameObject GetBuildingGO(Point2 pos)
        {
            string key = string.Format("{0}_{1}", pos.x, pos.y);
            GameObject result;
            if (this.buildingGameObjects.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                // Null means the map prefab has no building at that position, and callers have to
                // check for it.
                return null;
            }
        }

        protected override void PrepareForDestruction(T key, GameObject objToDestroy)
        {
            LootBuildingView lootBuildingView = objToDestroy.GetComponent<LootBuildingView>();
            if (lootBuildingView != null)
            {
                // DestroyImmediate removes the component at once, so a creation later in the same
                // frame finds no BuildingMediator and adds the views again.
                DestroyImmediate(lootBuildingView);
            }

            BuildingView buildingView = objToDestroy.GetComponent<BuildingView>();
            if (buildingView != null)
            {
                // The animator is switched off before its view is removed, matching creation,
                // which keeps it off until setup is complete.
                buildingView.animator.enabled = false;
                DestroyImmediate(buildingView);
            }

            BuildingMediator buildingMediator = objToDestroy.GetComponent<BuildingMediator>();
            if (buildingMediator != null)
            {
                DestroyImmediate(buildingMediator);
            }

            // Children are hidden, not destroyed, and a later creation on the same object sets
            // them active again.
            foreach (Transform child in objToDestroy.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
