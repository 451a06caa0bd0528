/*
 * Runs the loader on a component without the once-only check, so repeated calls reload.
 */
using UnityEngine;

namespace ObdeNex.AttributeLoader.Extensions {
	public static class AttributeLoaderMonoBehaviourExtensions {
		public static void AttributeLoad (this MonoBehaviour mono) {
			AttributeLoader.Load (mono, false);
		}
	}
}
