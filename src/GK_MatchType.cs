/*
 * Match kinds: TurnBased is 0 and RealTime is 1.
 */
using UnityEngine;


public enum GK_MatchType {
	TurnBased = 0,
	RealTime = 1,
}
