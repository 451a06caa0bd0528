/*
 * Resource asset whose show flag turns on AttributeLoader's duplicate-load warning.
 */
using UnityEngine;

public class ALLog : ScriptableObject {
	public bool show;
}
