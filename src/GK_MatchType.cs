/*
 * Match kinds: TurnBased (0) and RealTime (1).
 */
using UnityEngine;

public enum GK_MatchType
{
	TurnBased,
	RealTime
}
