/*
 * iOS dialog outcomes coded 0 to 4, with the same values as AndroidDialogResult but without
 * CLOSED.
 */
using UnityEngine;


public enum IOSDialogResult {
	YES = 0,
	NO =  1,
	RATED =  2,
	REMIND =  3,
	DECLINED = 4,
}
