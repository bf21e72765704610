/*
 * Adds a 2D rotation and an axis-wise clamp to Unity vectors; both return new values.
 */
using UnityEngine;

public static class MathExtensions
{
	public static Vector2 Rotate(this Vector2 v, float degrees) {
		float radians		= degrees * Mathf.Deg2Rad;
		float sin			= Mathf.Sin(radians);
		float cos			= Mathf.Cos(radians);

		float tx			= v.x;
		float ty			= v.y;

		// The saved tx and ty are needed because v.x is overwritten before v.y is computed.
		// Rotating (1, 0) by 90 degrees gives about (0, 1).
		v.x					= (cos * tx) - (sin * ty);
		v.y					= (sin * tx) + (cos * ty);
		return v;
	}
	
	public static Vector3 Clamp(this Vector3 v, Bounds b)
	{
		Vector3 max 		= b.max;
		Vector3 min 		= b.min;

		Vector3 clamped;	
		// Each axis is clamped on its own, so a point outside the box lands on the nearest face,
		// edge or corner.
		clamped.x			= Mathf.Clamp(v.x, min.x, max.x);
		clamped.y			= Mathf.Clamp(v.y, min.y, max.y);
		clamped.z			= Mathf.Clamp(v.z, min.z, max.z);

		return clamped;
	}
}
