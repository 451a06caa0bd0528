/*
 * Picker modes coded 1 to 4, and 0 has no named mode.
 */
using UnityEngine;

public enum IOSDateTimePickerMode
{
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4
}
