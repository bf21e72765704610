/*
 * App request actions Send, AskFor and Turn, with Undefined as the last value (3).
 */
using UnityEngine;

public enum FBAppRequestActionType
{
	Send,
	AskFor,
	Turn,
	Undefined
}
