/*
 * Purchase kinds: consumable is 0 and non-consumable is 1.
 */
using UnityEngine;

public enum ISN_InAppType {
	Consumable    = 0,
	NonConsumable = 1
}
