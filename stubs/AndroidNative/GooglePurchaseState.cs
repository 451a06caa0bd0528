// Part of the stand-in for Stan's Android Native plug-in: the plug-in's GooglePurchaseState enum as the
// game held it (moved from src/, since the stand-in's members are typed with it).
/*
 * Purchase states. Only PURCHASED has an explicit value, so CANCELED is 1 and REFUNDED is 2.
 */
using UnityEngine;





public enum GooglePurchaseState
{
	PURCHASED = 0,
		CANCELED,
		REFUNDED,
}
