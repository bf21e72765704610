/*
 * Image formats for gallery loading: PNG (0) or JPEG (1).
 */
using UnityEngine;

public enum IOSGalleryLoadImageFormat
{
	PNG,
	JPEG
}
