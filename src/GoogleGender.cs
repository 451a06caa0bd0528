/*
 * Gender values with Unknown as 0, which is also the default.
 */
using UnityEngine;

public enum GoogleGender
{	
	Unknown = 0,
	Male = 1,
	Female = 2
}
