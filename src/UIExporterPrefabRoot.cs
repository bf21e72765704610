using UnityEngine;

// Simple root prefab monobehaviour for the exporter, can specify where the prefab should be exported
public class UIExporterPrefabRoot : MonoBehaviour
{
    /// <summary>
    /// An empty overridePath leaves the export location unchanged.
    /// </summary>
    public string overridePath = string.Empty;
    public bool disableOnExport = true;

}
