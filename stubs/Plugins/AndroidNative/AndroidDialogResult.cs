using UnityEngine;

/// <summary>
/// Numbered 0 to 5; CLOSED (5) has no counterpart in IOSDialogResult.
/// </summary>
public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
