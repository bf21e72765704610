/*
 * Holds the prefab produced by the map_prefab bundle loader.
 */
using UnityEngine;

namespace RalveZa
{
    public class MapPrefabBundle
    {
        public GameObject prefab;
    }
}
