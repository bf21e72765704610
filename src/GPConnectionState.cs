/*
 * Connection states in order, from unconfigured (0) through connected (3).
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}
