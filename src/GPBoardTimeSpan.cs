/*
 * Leaderboard spans that use the same values as GK_TimeSpan, with TODAY as 0.
 */
using UnityEngine;



public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0 
}
