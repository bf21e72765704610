/*
 * Instagram post outcomes: RESULT_OK is 0 and the four failure cases are 1 to 4.
 */
using UnityEngine;

public enum InstagramPostResult
{
	RESULT_OK,
	NO_APPLICATION_INSTALLED,
	USER_CANCELLED,
	SYSTEM_VERSION_ERROR,
	INTERNAL_EXCEPTION
}
