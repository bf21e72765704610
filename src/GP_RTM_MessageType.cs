/*
 * Real-time message delivery: Reliable (0) or Unreliable (1).
 */
using UnityEngine;

public enum GP_RTM_MessageType
{
	Reliable,
	Unreliable
}
