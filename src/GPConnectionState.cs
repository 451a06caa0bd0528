/*
 * Connection states in ascending order, from unconfigured at 0 up to connected at 3.
 */
using UnityEngine;

public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}
