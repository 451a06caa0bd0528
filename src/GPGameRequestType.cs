/*
 * Game request kinds: gift is 1 and wish is 2, and 0 has no name.
 */
using UnityEngine;


public enum GPGameRequestType {
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}
