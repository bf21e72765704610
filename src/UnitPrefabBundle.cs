/*
 * Holds the GameObject produced by the unit_prefab bundle loader.
 */
using UnityEngine;

namespace RalveZa
{
    public class UnitPrefabBundle
    {
        public GameObject prefab;
    }
}
