/*
 * Vertical gravity: TOP (0) or BOTTOM (1).
 */
using UnityEngine;

public enum iAdGravity
{
	TOP,
	BOTTOM
}
