/*
 * Achievement visibility states, with unlocked as 0 and hidden as 2.
 */
using UnityEngine;


public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}
