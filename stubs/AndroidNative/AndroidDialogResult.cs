// Part of the stand-in for Stan's Android Native plug-in: the plug-in's AndroidDialogResult enum as the
// game held it (moved from src/, since the stand-in's members are typed with it).
/*
 * Dialog outcomes on Android, coded 0 to 5, with YES as 0.
 */
using UnityEngine;


public enum AndroidDialogResult {
	YES = 0,
	NO =  1,
	RATED =  2,
	REMIND =  3,
	DECLINED = 4,
	CLOSED = 5
}
