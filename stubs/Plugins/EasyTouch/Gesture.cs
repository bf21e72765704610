// Stand-in for EasyTouch's Gesture (global namespace): the data of one touch gesture that EasyTouch
// hands to its event handlers. Holds the values; there is no touch input headless.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaPinch;
}
