/*
 * Activity result codes with Android's values: OK is -1, canceled 0, first user 1.
 */
using UnityEngine;

public enum AdroidActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED,
	RESULT_FIRST_USER
}
