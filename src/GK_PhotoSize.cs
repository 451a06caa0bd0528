/*
 * Photo sizes with implicit values: Small is 0 and Normal is 1.
 */
using UnityEngine;

public enum GK_PhotoSize {
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}
