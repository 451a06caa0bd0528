/*
 * Yes is 0 and No is 1, the reverse of converting a bool to an int.
 */
using UnityEngine;

public enum ISN_Bool {
	Yes = 0,
	No = 1
}
