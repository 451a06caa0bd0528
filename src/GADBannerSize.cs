/*
 * Ad banner sizes coded 1 to 5. No member has value 0, so a default value matches no named size.
 */
using UnityEngine;

public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE= 5
}
