/*
 * Declares unit prefabs: loading by visual id in a coroutine, checking whether one is loaded,
 * instantiating under a parent, and destroying one or all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public interface IUnitPrefabService
    {
        IEnumerator LoadUnitPrefabCoroutine(string unitVisualId);
        GameObject CreateUnitInstance(string unitVisualId, Transform parentTo);

        bool IsUnitPrefabLoaded(string unitVisualId);

        void DestroyUnit(GameObject unit);
        void ClearUnits();
    }
}
