using UnityEngine;

/// <summary>
/// Same order as AndroidDialogResult's first five; there is no CLOSED.
/// </summary>
public enum IOSDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}
