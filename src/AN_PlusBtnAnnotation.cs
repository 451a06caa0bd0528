/*
 * Annotation styles for a plus button, coded 0 to 2.
 */
using UnityEngine;

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}
