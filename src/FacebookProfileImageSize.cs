/*
 * Profile image sizes with lower-case names: large, normal, small and square.
 */
using UnityEngine;

public enum FacebookProfileImageSize
{
	large,
	normal,
	small,
	square
}
