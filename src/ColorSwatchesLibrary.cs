/*
 * Unity asset holding a serialized swatch list; the two paths address the same asset from the
 * editor and through Resources.Load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class ColorSwatchesLibrary : ScriptableObject 
    {
        public const string LIBRARY_ASSET_PATH = "Assets/Resources/UI/swatches_library.asset";
        public const string LIBRARY_RESOURCE_PATH = "UI/swatches_library";

        public List<ColorSwatch> swatches = new List<ColorSwatch>();
    }
}
