/*
 * Turn-based match states: Unknown (0), Open, Ended and Matching (3).
 */
using UnityEngine;

public enum GK_TurnBasedMatchStatus
{
	Unknown,
	Open,
	Ended,
	Matching
}
