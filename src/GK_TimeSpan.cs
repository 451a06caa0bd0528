/*
 * Leaderboard time spans from TODAY at 0 to ALL_TIME at 2, with the same values as
 * GPBoardTimeSpan.
 */
using UnityEngine;




public enum GK_TimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0 
}
