/*
 * Time ranges TODAY, WEEK and ALL_TIME, numbered 0 to 2.
 */
using UnityEngine;

public enum GK_TimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}
