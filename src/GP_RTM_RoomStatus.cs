/*
 * Room statuses coded 0 to 3, plus a variant at -1 that sits outside that range.
 */
using UnityEngine;

public enum GP_RTM_RoomStatus {
	ROOM_VARIANT_DEFAULT = -1,  //No variant. 
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3,
} 
