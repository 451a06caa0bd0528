/*
 * Holds a version string as a constant.
 */
using UnityEngine;

public class AMMSettings
{
	public const string VERSION_NUMBER = "1.4";
}
