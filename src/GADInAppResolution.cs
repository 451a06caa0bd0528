/*
 * In-app resolution outcomes, with success as 0 and failures as 1 to 3.
 */
using UnityEngine;

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}
