/*
 * Builds a tile map scene from map data in three passes that share a row-major grid, where cell
 * (x, y) sits at x + y * width. First, terrain ids become legend indices. Next, each cell's 3x3
 * neighbourhood is matched against its terrain's tile mappings to choose a prefab and rotation.
 * Last, one prefab instance per cell is loaded from Resources and placed. The nested LegendManager
 * holds the legend and the rotation table used by the matching pass, and an unknown terrain id or
 * an unmatched neighbourhood throws and stops the build.
 */
using System;
using UnityEngine;

namespace RalveZa
{
    public class MapTileManager
    {
        public void InitializeMap(MapVO mapVO, TerrainLegendVO legendV)
        {
            // A null map builds nothing and raises no error.
            if (mapVO != null)
            {
                LegendManager lagenndManager = new LegendManager(legendV);

                int gridWidth = mapVO.size.x;
                int gridHeight = mapVO.size.y;

                //Step 1, convert the MapVO into a simple 2D representation in memory.
                int[] mapGrid = new int[gridWidth * gridHeight];
                // Cells with no terrain location keep the array default 0, which is the legend's
                // first terrain type.
                MapVOToGrid(lagenndManager, mapVO, mapGrid, gridWidth);


                //Step 2, figure out what model to use for each tile, and which rotation to use for each model.
                TilePrefabInfo[] tilePrefabInfo = new TilePrefabInfo[gridWidth * gridHeight];
                GridToPrefabInfo(lagenndManager, tilePrefabInfo, mapGrid, gridWidth);


                //Step 3, instantiate the model for each tile, in position and with the rotation determined in Step 2
                InstantiateMap(tilePrefabInfo, gridWidth);
            }
        }


        /// <summary>
        /// Throws on the first location whose terrain id is not in the legend; if a cell is listed
        /// twice, the later location's tile id wins.
        /// </summary>
        void MapVOToGrid(LegendManager lagendManager, MapVO mapVO, int[] mapGrid, int mapWidth)
        {
            foreach (TerrainLocationVO location in mapVO.terrain_locations)
            {
                int tileID = lagendManager.GetTileID(location.id);
                if (tileID >= 0)
                {
                    mapGrid[location.x + location.y * mapWidth] = tileID;
                }
                else
                {
                    throw new Exception();
                }
            }
        }
        void GridToPrefabInfo(LegendManager legendManager, TilePrefabInfo[] tilePrefabInfo, int[] mpaGrid, int mapWidth)
        {
            // Reused for every cell, this holds the nine neighbours in row-major order from offset
            // (-1,-1) to (+1,+1), so slot 4 is the cell itself.
            int[] gridRegion = new int[9];
            for (int i = 0; i < mpaGrid.Length; ++i)
            {
                int k = 0;
                for (int y = -1; y <= 1; ++y)
                {
                    for (int x = -1; x <= 1; ++x)
                    {
                        int index = i + y * mapWidth + x;

                        // The clamp catches rows beyond the array and the column test catches
                        // wrap-around at the side edges; either one marks the slot -1. Example: in
                        // a width-4 grid, cell 4 (x 0, y 1) with x -1 gives index 3, which is in
                        // range but on the previous row, so the test 0 - 1 < 0 rejects it.
                        int regionValue = Math.Min(Math.Max(index, 0), mpaGrid.Length - 1);
                        if (index == regionValue && i % mapWidth + x >= 0 && i % mapWidth + x < mapWidth)
                        {
                            gridRegion[k] = mpaGrid[regionValue];
                        }
                        else
                        {
                            gridRegion[k] = -1;
                        }
                        k++;
                    }
                }

                // The struct element is passed by ref, so a match writes straight into the array.
                if (!legendManager.GetTilePrefabInfo(gridRegion, ref tilePrefabInfo[i]))
                {
                    throw new Exception();
                }
            }
        }

        void InstantiateMap(TilePrefabInfo[] tilePrefabInfo, int gridWidth)
        {
            for (int i = 0; i < tilePrefabInfo.Length; ++i)
            {
                GameObject prefabGameObject = Resources.Load<GameObject>(tilePrefabInfo[i].mPrefabName);
                GameObject tileInstance = (GameObject) UnityEngine.Object.Instantiate(prefabGameObject);

                int x = i % gridWidth;
                int y = (int)(i / gridWidth);
                tileInstance.name = "Grid_" + x + "_" + y;
                // Each tile sits at the centre of its unit square; for example, cell 5 in a
                // width-4 grid is x 1, y 1, placed at (1.5, 1.5, 0).
                tileInstance.transform.position = new Vector3(0.5f + x, 0.5f + y, 0.0f);
                // Rotates in local space by a fixed 180 degrees about Y plus the matched angle
                // about Z.
                tileInstance.transform.Rotate(0.0f, 180.0f, tilePrefabInfo[i].mRotation);
            }
        }

        /// <summary>
        /// Wraps the terrain legend: a terrain's index in mTerrainTypes is its tile id.
        /// </summary>
        class LegendManager
        {
            private TerrainLegendVO mLegend;
            /// <summary>
            /// There are four blocks of nine, one per quarter turn r, and entry r * 9 + i is the
            /// neighbourhood slot compared with mapping slot i. In the 90 block, mapping slot 0
            /// reads slot 6 and slot 2 reads slot 0, which turns the 3x3 pattern a quarter turn.
            /// </summary>
            int[] mGridRotations = new int[] {
                //0 degrees
                0, 1, 2,
                3, 4, 5,
                6, 7, 8,
                //90 
                6, 3, 0,
                7, 4, 1,
                8, 5, 2,
                //180
                8, 7, 6, 
                5, 4, 3,
                2, 1, 0,
                //270 
                2, 5, 8,
                1, 4, 7, 
                0, 3, 6
            };

            public LegendManager(TerrainLegendVO legendVO)
            {
                mLegend = legendVO;
            }

            /// <summary>
            /// Linear search by exact string match; it returns the first matching index, or -1 if
            /// none matches.
            /// </summary>
            public int GetTileID(string type)
            {
                for (int i = 0; i < mLegend.mTerrainTypes.Length; ++i)
                {
                    if (type.Equals(mLegend.mTerrainTypes[i].mType))
                    {
                        return i;
                    }
                }

                return -1;
            }

            /// <summary>
            /// Only the centre cell's terrain supplies candidate mappings. These are tried in
            /// order, and rotation-symmetric ones are tried in all four quarter turns; the first
            /// fit wins.
            /// </summary>
            public bool GetTilePrefabInfo(int[] tileRegion, ref TilePrefabInfo tilePrefabInfo)
            {
                // The centre slot is the cell itself, so it always holds a legend index and can
                // index the legend directly.
                TerrainTypeVO terrainType = mLegend.mTerrainTypes[tileRegion[4]];

                for (int tileMapIndex = 0; tileMapIndex < terrainType.mTileMapping.Length; ++tileMapIndex)
                {
                    TerrainTypeMappingVO tileMap = terrainType.mTileMapping[tileMapIndex];
                    int symmetry = (tileMap.mRotationSymmetry ? 4 : 1);
                    for (int r = 0; r < symmetry; ++r)
                    {
                        int i = 0;
                        for (; i < 9; ++i)
                        {
                            int index = mGridRotations[r * 9 + i];
                            // A -1 in either the mapping or the neighbourhood acts as a wildcard;
                            // only two known ids that differ reject this rotation.
                            if (tileMap.mMapping[i] >= 0 && tileRegion[index] >= 0 && tileMap.mMapping[i] != tileRegion[index])
                            {
                                break;
                            }
                        }

                        // i reaches 9 only when no slot broke out of the loop.
                        if (i >= 9)
                        {
                            tilePrefabInfo.mPrefabName = tileMap.mPrefabName;
                            // Example: a match at r = 2 with a mapping rotation of 30 gives 210
                            // degrees.
                            tilePrefabInfo.mRotation = ((float)r) * 90.0f + tileMap.mRotation;
                            tilePrefabInfo.mRotationSymmetry = tileMap.mRotationSymmetry;
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Holds the per-cell result of the matching pass, which InstantiateMap reads.
        /// </summary>
        struct TilePrefabInfo
        {
            public string mPrefabName;
            public float mRotation;
            public bool mRotationSymmetry;
        };

        enum TileRotation
        {
            Rot0 = 0,
            Rot90 = 90,
            Rot180 = 180,
            Rot270 = 270
        };
    }
}
