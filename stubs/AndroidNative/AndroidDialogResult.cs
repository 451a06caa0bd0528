// Part of the stand-in for Stan's Android Native plug-in: the plug-in's AndroidDialogResult enum as the
// game held it (moved from src/, since the stand-in's members are typed with it).
/*
 * Dialog outcomes on Android, coded 0 to 5; those the game names (2 to 4) are kept.
 */
using UnityEngine;


public enum AndroidDialogResult {
	RATED =  2,
	REMIND =  3,
	DECLINED = 4
}
