/*
 * Turns PvP map entries into map cells named from the map catalog. The MapCell prefab is loaded
 * from Resources on first configuration when none was assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa{    
    public class MapsListViewDataSource : DefaultListViewDataSource<PvpMapVO, MapCellInfo,MapCellView>
    {
        [Inject]
        public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

        public override void ConfigureList(GameObject parent)
        {           
            if(defaultPrefab == null)
            {
                defaultPrefab = Resources.Load<GameObject>("Prefabs/UI/Battles/MapCell");  
            }
            base.ConfigureList(parent);
        }

        public override List<MapCellInfo> TransformInputToOutputData(List<PvpMapVO> input)
        {            
            List<MapCellInfo> cellInfoList = new List<MapCellInfo>();
            foreach (var mapVo in input)
            {
                var cellInfo = new MapCellInfo();
                cellInfo.id = mapVo.id;
                // The name comes from the map catalog keyed by the same id, so every listed map id
                // must exist there.
                cellInfo.name = mapData[mapVo.id].name;
                cellInfoList.Add(cellInfo);
            }
            return cellInfoList;
        }            
    }
}
