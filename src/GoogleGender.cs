/*
 * Gender values with Unknown as 0, then Male 1 and Female 2.
 */
using UnityEngine;

public enum GoogleGender
{
	Unknown,
	Male,
	Female
}
