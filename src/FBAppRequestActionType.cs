/*
 * Kinds of app request action. Values are implicit, numbered from 0 in declaration order, so
 * reordering the members changes the integer each name maps to. Undefined comes last, at 3.
 */
using UnityEngine;

public enum FBAppRequestActionType {
	/// <summary>
	/// Represents an invitation to send content to friends.
	/// </summary>
	Send,
	/// <summary>
	/// Represents an ask for request. Only when an asks_for_* feature dialog param is specified.
	/// </summary>
	AskFor,
	/// <summary>
	/// Represents an invitation to send a turn based game request. Only when an game_request_action param is specified.
	/// </summary>
	Turn,
	/// <summary>
	/// Represents an type that the SDK does not currently recognize.
	/// </summary>
	Undefined
}
