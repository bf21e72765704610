/*
 * Spawns a destroyed-building object for a terrain model, places it on the model's tile with a
 * random yaw under the terrain container, and registers it with the base service; tiles whose
 * destroyed tile id is "sea" get nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

namespace RalveZa 
{
    public class TerrainGameObjectService : BaseTerrainGameObjectService<TerrainModel>
    {
        [Inject]
        public IMatchGridService gridService {get;set;}

        public GameObject destroyedBuildingPrefab;
        public Transform terrainContainer;


        public override IEnumerator CreateNewGameObject(CreateGameObjectRequest<TerrainModel> request)
        {
            if(!initialized)
            {
                LateInit();
            }

            // Sea tiles get no object, and createdGameObject is left unset for them.
            if(request.modelInstance.destroyedTileId == "sea")
            {
                yield break;
            }

            var destroyedBuilding = (GameObject)Instantiate(destroyedBuildingPrefab);
            destroyedBuilding.SetActive(request.initialVisibility);
            destroyedBuilding.transform.position = (gridService).TileToWorld(request.modelInstance.currentTile.position, MatchGridLayer.Default);
            // Parenting after placement keeps the world position computed from the tile.
            destroyedBuilding.transform.parent = terrainContainer;
            // Random integer yaw from 0 to 359 degrees.
            destroyedBuilding.transform.Rotate(Vector3.up, UnityEngine.Random.Range(0,360));
            request.createdGameObject = destroyedBuilding;
           
            AddGameObject(request.modelInstance, request.createdGameObject);

            if(request.isMatchSetup)
            {
                //immediately update the display 
                var realBuildingGO = GetBuildingGO(request.modelInstance.currentTile.position);
                // The building object found on the same tile, if any, is passed to
                // PrepareForDestruction with no model.
                if(realBuildingGO != null)
                {
                    PrepareForDestruction(null, realBuildingGO);
                }

            }
        }
    }

}
