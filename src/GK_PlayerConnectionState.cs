/*
 * Player connection states coded 0 to 2, with Unknown as the default.
 */
using UnityEngine;

public enum GK_PlayerConnectionState {
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}
