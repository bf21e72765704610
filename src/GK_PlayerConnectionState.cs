/*
 * Player connection states, with Unknown as the default value 0.
 */
using UnityEngine;

public enum GK_PlayerConnectionState
{
	Unknown,
	Connected,
	Disconnected
}
