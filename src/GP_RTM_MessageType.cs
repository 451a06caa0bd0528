/*
 * Message delivery modes: Reliable is 0 and Unreliable is 1, the same as in GP_RTM_PackageType.
 */
using UnityEngine;


public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1,
}
