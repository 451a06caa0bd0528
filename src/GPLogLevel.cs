/*
 * Log levels ordered by severity from VERBOSE at 0 to ERROR at 3, so a higher number means a more
 * severe level.
 */
using UnityEngine;

public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}
