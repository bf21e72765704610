/*
 * Converts between tile coordinates and world positions for the match map. It treats the match
 * scene's transform as a grid in which tile x runs along local +x, tile y along local -z, and each
 * tile is one unit square. Init must be called first, since it records that transform and the map
 * size that every conversion uses. All the TileToWorld overloads funnel into the float version,
 * which picks a height for each grid layer.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa 
{
    public class MatchGridService : View, IMatchGridService 
    {
        public MatchSceneView matchSceneView;
        public TileSelectionView tileSelectionView;

        private Transform mapSceneParent;
        private MapModel mapModel;

        public GameObject tileSelectionGameObject { get { return tileSelectionView.gameObject; } }
        /// <summary>
        /// Set by Init; any conversion made before this is true would use an unset transform and
        /// map.
        /// </summary>
        public bool isInitialized { get; private set; }

        public void Init(MapModel map){
            this.mapSceneParent = matchSceneView.transform;
            this.mapModel = map;
            this.tileSelectionView.Init();
            isInitialized = true;
        }

        public Point2 WorldToTile(Vector3 worldPoint) 
        {
            Vector3 objPoint = mapSceneParent.InverseTransformPoint(worldPoint);
            // The cast truncates toward zero and the clamp pins the result to the map. For
            // example, local (3.7, 0, -2.2) gives tile (3, 2), and any point outside the map gives
            // the nearest edge tile.
            int x = Mathf.Clamp((int)objPoint.x, 0, mapModel.width - 1);
            int y = Mathf.Clamp((int)-objPoint.z, 0, mapModel.height - 1);
            return new Point2(x, y);
        }

        public Vector3 TileToWorld(Point2 point) 
        {
            return TileToWorld(point.x, point.y, MatchGridLayer.Default);
        }

        public Vector3 TileToWorld(Point2 point, UnitMovementType movementTypeFlag)
        {
            return TileToWorld(point.x, point.y, movementTypeFlag);
        }

        public Vector3 TileToWorld(Point2 point, MatchGridLayer layer) 
        {
            return TileToWorld(point.x, point.y, layer);
        }

        public Vector3 TileToWorld(float x, float y) 
        {
            return TileToWorld (x, y, MatchGridLayer.Default);
        }

        public Vector3 TileToWorld(float x, float y, UnitMovementType movementTypeFlag) 
        {
            var layer = MatchGridLayer.Default;
            // Ground is tested first, so flags containing both Ground and Sea use the ground
            // layer; neither flag gives Default.
            if((movementTypeFlag & UnitMovementType.Ground) == UnitMovementType.Ground)
            {
                layer = MatchGridLayer.GroundUnit;
            }else if((movementTypeFlag & UnitMovementType.Sea) == UnitMovementType.Sea)
            {
                layer = MatchGridLayer.SeaUnits;
            }
            return TileToWorld (x, y, layer);
        }

        public Vector3 TileToWorld(float x, float y, MatchGridLayer layer) 
        {
            // Adds half a tile to reach the tile centre: tile (3, 2) becomes local (3.5, h, -2.5).
            Vector3 objPos = new Vector3(x + 0.5f, 0, -y - 0.5f);
            objPos.y = GetLayerHeight(layer);
            return mapSceneParent.TransformPoint(objPos);
        }
        
        /// <summary>
        /// Gives each layer its own small vertical offset; sea units sit below the grid plane at
        /// -0.15.
        /// </summary>
        private float GetLayerHeight(MatchGridLayer layer) 
        {
            switch(layer) {
                case MatchGridLayer.GroundUnit:
                    return 0.01f;
                case MatchGridLayer.Loot:
                    return 0.2f;
                case MatchGridLayer.Path:
                    return 0.13f;
                case MatchGridLayer.SeaUnits:
                    return -0.15f;
                default:
                    return 0f;   
            }
        }

        /// <summary>
        /// Unlike TileToWorld, gives the tile corner in local grid units, with no layer height and
        /// no scene transform applied.
        /// </summary>
        public Vector3 TileToVec3(Point2 p) 
        {
            return new Vector3(p.x, 0, -p.y);
        }

        public Vector3 TileToVec3(float x, float y) 
        {
            return new Vector3(x, 0, -y);
        }

        public bool IsInPlayableArea(Vector3 worldPos) 
        {
            Vector3 objPos = mapSceneParent.InverseTransformPoint(worldPos);
            // Unlike WorldToTile, this does no clamping: it is true only when the local point lies
            // within [0, width) on x and [0, height) on -z.
            return objPos.x >= 0 && objPos.x < mapModel.width && -objPos.z >= 0 && -objPos.z < mapModel.height;
        }

    } //class
} //namespace
