/*
 * Activity result codes. RESULT_OK is -1, so 0 means canceled, not success.
 */
using UnityEngine;


public enum AdroidActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}
