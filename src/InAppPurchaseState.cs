/*
 * In-app purchase states: purchased, failed, deferred and restored, numbered 0 to 3.
 */
using UnityEngine;

public enum InAppPurchaseState
{
	Purchased,
	Failed,
	Deferred,
	Restored
}
