/*
 * Turns PvE missions into map cells by using each mission's map id and the map catalog name. The
 * MapCell prefab is loaded from Resources on first configuration when none was assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa{
	public class PveMapsListViewDataSource : DefaultListViewDataSource<MissionVO, MapCellInfo,MapCellView>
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

        public override List<MapCellInfo> TransformInputToOutputData(List<MissionVO> input)
        {            
            List<MapCellInfo> cellInfoList = new List<MapCellInfo>();
            foreach (var missionVo in input)
            {
                var cellInfo = new MapCellInfo();
                // The cell id is the mission's map id, not a mission id, so two missions on the
                // same map produce cells with the same id.
                cellInfo.id = missionVo.map_id;
                cellInfo.name = mapData[missionVo.map_id].name;
                cellInfoList.Add(cellInfo);
            }
            return cellInfoList;
        }            
    }
}
