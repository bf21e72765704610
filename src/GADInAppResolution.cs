/*
 * Resolution outcomes: success (0), failure, invalid product and cancelled (3).
 */
using UnityEngine;

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}
