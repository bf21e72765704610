using UnityEngine;

/// <summary>
/// Carries only a flag; this class does no resizing of its own.
/// </summary>
public class retinaProIgnoreUIRoot : MonoBehaviour
{
	// Ignore any parent UIRoot.cs Ancestors Resizing.
	public bool ignoreUIRoot = true;
	
}
