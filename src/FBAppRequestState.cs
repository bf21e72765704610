/*
 * Two app request states: Pending (0) and Deleted (1).
 */
using UnityEngine;

public enum FBAppRequestState
{
	Pending,
	Deleted
}
