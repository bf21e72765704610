/*
 * Collects and clones the materials on a GameObject's renderers. GetAllMaterials returns the
 * distinct non-null shared materials. MakeMaterialsUniqueInObject clones each distinct shared
 * material once and assigns the clones back to the renderers. It then remaps the entries of a
 * BundledPrefabMaterialSettings component found in the hierarchy to the same clones, so later
 * edits to the object's materials do not reach the original assets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MaterialUtil
{
    public static Material[] GetAllMaterials(GameObject obj)
    {
        // GetComponentsInChildren includes the object itself, and by default it skips inactive
        // children.
        return obj.GetComponentsInChildren<Renderer>()
                .SelectMany(r => r.sharedMaterials)
                .Where(m => m != null)
                .Distinct()
                .ToArray();
    }

    public static Material[] MakeMaterialsUniqueInObject(GameObject obj)
    {
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

        // Make all materials unique per renderer
        Dictionary<Material, Material> originalToClonedMap = MakeMaterialsUniqueInCollectionInternal(renderers);

        // Now make all the serialized && used values of materials unique

        //  Bundled Prefab data
        RalveZa.BundledPrefabMaterialSettings bundleSettings = obj.GetComponentInChildren<RalveZa.BundledPrefabMaterialSettings>();

        // Only the first settings component found is remapped; entries whose material was on none
        // of the renderers keep it.
        if (bundleSettings != null)
        {
            for (int i = 0; i < bundleSettings.materialSettings.Count; i++)
            {
                Material origMat = bundleSettings.materialSettings[i].material;
                if (originalToClonedMap.ContainsKey(origMat))
                {
                    bundleSettings.materialSettings[i].material = originalToClonedMap[origMat];
                }
            }
        }

        // Each original maps to its own new clone, so the result holds one clone per distinct
        // original material.
        return originalToClonedMap.Values.Distinct().ToArray();
    }

    /// <summary>
    /// Same cloning as the internal method, with the original-to-clone map discarded.
    /// </summary>
    public static void MakeMaterialsUniqueInCollection(Renderer[] renderers)
    {
        MakeMaterialsUniqueInCollectionInternal(renderers);
    }

    /// <summary>
    /// A material used by several renderers, or in several slots of one renderer, is cloned once,
    /// and that clone is reused. Sharing among these renderers is kept while every link to the
    /// original is replaced.
    /// </summary>
    private static Dictionary<Material, Material> MakeMaterialsUniqueInCollectionInternal(Renderer[] renderers)
    {
        Dictionary<Material, Material> originalToClonedMap = new Dictionary<Material, Material>();

        foreach (Renderer r in renderers)
        {
            // sharedMaterials returns a copy of the array, so the edits below take effect only
            // when the array is assigned back.
            Material[] sharedMaterials = r.sharedMaterials;
            for (int i = 0; i < sharedMaterials.Length; i++)
            {
                // Null slots stay null and are not added to the map.
                if (sharedMaterials[i] == null) continue;

                if (originalToClonedMap.ContainsKey(sharedMaterials[i]))
                {
                    sharedMaterials[i] = originalToClonedMap[sharedMaterials[i]];
                }
                else
                {
                    Material clonedMat = new Material(sharedMaterials[i]);
                    // Keeps the clone in the same render queue as its source.
                    clonedMat.renderQueue = sharedMaterials[i].renderQueue;

                    originalToClonedMap.Add(sharedMaterials[i], clonedMat);
                    sharedMaterials[i] = clonedMat;
                }
            }
            r.sharedMaterials = sharedMaterials;
        }

        return originalToClonedMap;
    }
}
