/*
 * Declares the match grid contract. Init takes a MapModel. The rest converts between world
 * positions and tile coordinates, given as a Point2 or two floats and optionally placed on a
 * movement type or grid layer, and tests whether a world position lies in the playable area.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.Assertions;

namespace RalveZa
{
    /// <summary>
    /// This class is for grid logic, creation and manipulation.
    /// </summary>
    public interface IMatchGridService
    {
        GameObject tileSelectionGameObject { get; }

        bool isInitialized { get; }

        void Init(MapModel map);
        Point2 WorldToTile(Vector3 worldPoint);
        /// <summary>
        /// The TileToWorld overloads differ only in whether the tile is a Point2 or a float pair
        /// and whether a layer is given. TileToVec3 is a separate conversion pair.
        /// </summary>
        Vector3 TileToWorld(Point2 point);
        Vector3 TileToWorld(Point2 point, UnitMovementType layer);
        Vector3 TileToWorld(Point2 point, MatchGridLayer layer);
        Vector3 TileToWorld(float x, float y);
        Vector3 TileToWorld(float x, float y, UnitMovementType layer);
        Vector3 TileToWorld(float x, float y, MatchGridLayer layer);
        Vector3 TileToVec3(Point2 p);
        Vector3 TileToVec3(float x, float y);

        bool IsInPlayableArea(UnityEngine.Vector3 worldPos);
    }
}
