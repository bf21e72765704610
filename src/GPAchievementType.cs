/*
 * Achievement kinds: standard (0) or incremental (1).
 */
using UnityEngine;

public enum GPAchievementType
{
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}
