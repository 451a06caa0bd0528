/*
 * Turn-based participant states coded 0 to 5. An unset value is 0 and so reads as Unknown, which
 * its comment says not to use.
 */
using UnityEngine;

public enum GK_TurnBasedParticipantStatus {
	Unknown = 0,	// Player state is unknown; do not use.
	Invited = 1,	// Player has been invited.
	Declined = 2,	// Player has declined the invitation.
	Matching = 3,   // Player is being auto-matched by the system.
	Active = 4,	 	// Player has accepted the invitation.
	Done = 5		// Player has finished.
}
