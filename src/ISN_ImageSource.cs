/*
 * Image sources: library is 0, album is 1 and camera is 2.
 */
using UnityEngine;

public enum ISN_ImageSource {
	Library = 0,
	Album = 1,
	Camera = 2
}
