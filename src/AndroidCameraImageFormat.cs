/*
 * Image formats for Android camera captures: JPG is 0 and PNG is 1.
 */
using UnityEngine;


public enum AndroidCameraImageFormat {
	JPG = 0,
	PNG = 1
}
