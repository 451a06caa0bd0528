/*
 * Shared child search that returns matches on this GameObject and all descendants; for GameObject
 * requests it gathers Transforms, since every GameObject has one.
 */
using UnityEngine;
using System;
using System.Linq;

namespace ObdeNex.AttributeLoader.Private.Child {
	public static class ChildComponentsExtensions {
		public static UnityEngine.Object[] LoadObjects (this CoreFinder core, MonoBehaviour mono, bool includeInactive, System.Type type) {
			if (type == typeof(GameObject)) {
				return mono.GetComponentsInChildren<Transform>(includeInactive).Select(t => t.gameObject).ToArray();
			}
			return mono.GetComponentsInChildren (type, includeInactive);
		}
	}
}
