/*
 * Keeps per-tile influence totals on a width-by-height grid, one value per
 * PlayboardHeatMapProperty. Adding a unit or building spreads influence to tiles within a 3-tile
 * square around its tile, and the influence falls off with distance along a QuadIn ease curve.
 * Each add writes to a side-specific property (units or buildings) and to that side's presence
 * property. Every write also updates a running maximum per property, which MaxHeatPosition
 * reports. Values accumulate across calls, and nothing in the class resets them.
 */
using UnityEngine;
using System;

namespace RalveZa
{
    public class PlayboardHeatMap
    {
        private int width;
        private int height;
        private float[] maxHeatValues;
        /// <summary>
        /// Stays at INVALID_POINT for a property until one of its tiles exceeds the current
        /// maximum.
        /// </summary>
        private Point2[] maxHeatPositions;

        private TileHeatData[] heatData;

        /// <summary>
        /// One slot per enum name; property values are cast straight to indices, so the enum must
        /// run from 0 to N-1 without gaps.
        /// </summary>
        private static readonly int NUM_HEATMAP_PROPERTIES = Enum.GetNames(typeof(PlayboardHeatMapProperty)).Length;
        private static readonly float INFLUENCE_RADIUS = 3;

        /// <summary>
        /// Penner-style (time, start, change, duration) easing; with arguments t, 0, 1, 1, QuadIn
        /// yields t squared.
        /// </summary>
        private static Func<float, float, float, float, float> INFLUENCE_FUNC = GoTweenUtils.easeFunctionForType(GoEaseType.QuadIn);
        /// <summary>
        /// Sentinel with negative coordinates, which no grid tile can have.
        /// </summary>
        private static Point2 INVALID_POINT = new Point2(-199, -133);

        public PlayboardHeatMap(int width, int height)
        {
            this.width = width;
            this.height = height;

            maxHeatValues = new float[NUM_HEATMAP_PROPERTIES];

            maxHeatPositions = new Point2[NUM_HEATMAP_PROPERTIES];
            for (int i = 0; i < NUM_HEATMAP_PROPERTIES; i++)
            {
                maxHeatPositions[i] = INVALID_POINT;
            }

            // Row-major layout: tile (x, y) is stored at index y * width + x.
            heatData = new TileHeatData[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    heatData[y * this.width + x] = new TileHeatData(x, y);
                }
            }
        }

        public void Add(UnitModel unit, bool isEnemy, float multiplier = 1)
        {
            // Units that are not on a tile add nothing.
            if (unit.currentTile == null) return;

            Point2 pos = unit.currentTile.position;
            ForEachInPositionRadius(pos, INFLUENCE_RADIUS, (PlayboardHeatMap.TileHeatData tileHeatData) =>
            {
                float influence = CalcInfluence(tileHeatData.position, pos) * multiplier;
                // Tiles at or beyond the influence radius get zero and are skipped, as are any
                // tiles when the multiplier is zero.
                if (influence == 0) return;

                // Add to Attack Heat
                PlayboardHeatMapProperty property = isEnemy ? PlayboardHeatMapProperty.EnemyUnits : PlayboardHeatMapProperty.AllyUnits;
                AddValue(tileHeatData, property, influence);

                // Add to Total Heat
                property = isEnemy ? PlayboardHeatMapProperty.EnemyPresence : PlayboardHeatMapProperty.AllyPresence;
                AddValue(tileHeatData, property, influence);
            });
        }

        public void Add(BuildingModel building, bool isEnemy, float multiplier = 1)
        {
            Point2 pos = building.currentTile.position;
            ForEachInPositionRadius(pos, INFLUENCE_RADIUS, (PlayboardHeatMap.TileHeatData tileHeatData) =>
            {
                float influence = CalcInfluence(tileHeatData.position, pos);
                if (influence == 0) return;

                // The zero check happens before the multiplier is applied, so a zero multiplier
                // still reaches AddValue with a value of 0.
                influence *= multiplier;
                
                // Add to Tower Heat
                PlayboardHeatMapProperty property = isEnemy ? PlayboardHeatMapProperty.EnemyBuildings : PlayboardHeatMapProperty.AllyBuildings;
                AddValue(tileHeatData, property, influence);

                // Add to Total Heat
                property = isEnemy ? PlayboardHeatMapProperty.EnemyPresence : PlayboardHeatMapProperty.AllyPresence;
                AddValue(tileHeatData, property, influence);
            });
        }

        /// <summary>
        /// This function is in case we need the position of the tile with the most heat for a given property.
        /// Because the heat may be negative, and the current max heat may not have the lowest() value, it's 
        /// safest to just check the return value and determine it's validity. 
        /// </summary>
        public bool MaxHeatPosition(PlayboardHeatMapProperty property, out Point2 position)
        {
            // Maxima start at 0, so a property reports no position until some tile's value rises
            // strictly above zero.
            position = maxHeatPositions[(int)property];
            return position != INVALID_POINT;
        }

        private float CalcInfluence(Point2 entityPos, Point2 pos)
        {
            // For example, a Distance of 1.5 gives t = 0.5 and influence 1 - 0.25 = 0.75; distance
            // 0 gives 1, and distance 3 or more gives 0.
            float dist = Point2.Distance(entityPos, pos);
            float t = Mathf.Clamp01(dist / INFLUENCE_RADIUS);
            return 1.0f - INFLUENCE_FUNC(t, 0.0f, 1.0f, 1.0f);
        }

        private void AddValue(TileHeatData tileHeatData, PlayboardHeatMapProperty property, float value)
        {
            int propertyIndex = (int)property;
            tileHeatData.values[propertyIndex] += value;

            // Only increases are tracked, so lowering a tile with a negative multiplier moves
            // neither the stored maximum nor its position.
            if (tileHeatData.values[propertyIndex] > maxHeatValues[propertyIndex])
            {
                maxHeatValues[propertyIndex] = tileHeatData.values[propertyIndex];
                maxHeatPositions[propertyIndex] = tileHeatData.position;
            }
        }

        private void ForEachInPositionRadius(Point2 pos, float radius, Action<TileHeatData> callback)
        {
            // A radius of 3 visits up to a 7 by 7 block, clipped at the grid edges.
            int intRadius = Mathf.CeilToInt(radius);
            for (int y = Mathf.Max(0, pos.y - intRadius); y <= Mathf.Min(pos.y + intRadius, height - 1); y++)
            {
                for (int x = Mathf.Max(0, pos.x - intRadius); x <= Mathf.Min(pos.x + intRadius, width - 1); x++)
                {
                    int i = y * width + x;
                    callback(heatData[i]);
                }
            }
        }

        /// <summary>
        /// A reference type, so AddValue's writes to values land on the instance stored in
        /// heatData.
        /// </summary>
        private class TileHeatData
        {
            public TileHeatData(int x, int y)
            {
                position = new Point2(x, y);
                values = new float[NUM_HEATMAP_PROPERTIES];
            }

            public float[] values { get; private set; }
            public Point2 position { get; private set; }
        }
    }
}
