/*
 * Sets both shadow casting and shadow receiving to the given flag on every active Renderer on the
 * object and its children.
 */
using UnityEngine;

namespace RalveZa
{
    public static class VellaZa
    {
        public static void SetShadowsActive(GameObject unitGO, bool active)
        {
            var renderers = unitGO.GetComponentsInChildren<Renderer>();

            foreach (var renderer in renderers)
            {
                renderer.castShadows = active;
                renderer.receiveShadows = active;
            }
        }
    }
}
