/*
 * Array or list field attribute that collects components of the element type from this GameObject
 * and all descendants, optionally including inactive ones; MultipleFinder then filters by name if
 * one is given.
 */
using System;
using ObdeNex.AttributeLoader.Private.Child;

namespace ObdeNex.AttributeLoader {
	public class ChildComponents : Private.MultipleFinder {
		public ChildComponents (bool includeInactive = false) {
			InitializeMember (string.Empty, includeInactive);
		}

		public ChildComponents (string gameObjectName, bool includeInactive = false) {
			InitializeMember (gameObjectName, includeInactive);
		}
		
		protected override UnityEngine.Object[] LoadObjects (Type type) {
			return this.LoadObjects (mono, includeInactive, type);
		}
	}
}
