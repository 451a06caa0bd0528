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
