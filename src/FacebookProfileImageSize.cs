/*
 * Profile image sizes with lowercase names, numbered 0 to 3 in order.
 */
using UnityEngine;

public enum FacebookProfileImageSize
{
	large,
	normal,
	small,
	square
}
