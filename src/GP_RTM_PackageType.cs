/*
 * Real-time package delivery: RELIABLE (0) or UNRELIABLE (1).
 */
using UnityEngine;

public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}
