/*
 * Turn-based match statuses coded 0 to 3. Unknown is 0, so an unset value reads as unknown.
 */
using UnityEngine;

public enum GK_TurnBasedMatchStatus {
	Unknown = 0, 	  // Match is in an unknown status; do not use.
	Open = 1, 		  // Standard open match.
	Ended = 2, 		  // Match has ended.
	Matching = 3	  // Match is looking for players via auto-match.
}
