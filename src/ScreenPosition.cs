/*
 * Nine screen anchors in row order, from UpperLeft (0) to LowerRight (8).
 */
using UnityEngine;

public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
