/*
 * Responses an invite can end with, coded 0 to 5 in order. Accepted is 0 and so is also the
 * default value.
 */
using UnityEngine;

public enum GK_InviteRecipientResponse {
	Accepted = 0,
	Declined = 1,
	Failed = 2, 		// Sent by invite recipient after the application has started and the attempt to connect to the match failed.
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5, 		// Sent to the inviter if the invite recipient doesn't respond to their invitation within a reasonable amount of time.
}
