/*
 * Send modes for match data: RELIABLE (0) or UNRELIABLE (1).
 */
using UnityEngine;

public enum GK_MatchSendDataMode
{
	RELIABLE,
	UNRELIABLE
}
