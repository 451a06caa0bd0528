/*
 * Event stages coded 1 to 4, and 0 has no name.
 */
using UnityEngine;



public enum ISN_SoomlaEvent {
	STARTED   = 1,
	FINISHED  = 2,
	CANCELLED = 3,
	FAILED    = 4
}
