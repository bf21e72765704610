/*
 * Two camera capture kinds: Thumbnail (0) and FullSizePhoto (1).
 */
using UnityEngine;

public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto
}
