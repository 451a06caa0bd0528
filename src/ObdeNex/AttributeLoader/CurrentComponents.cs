/*
 * Fills an array or list with all matching components on the host GameObject.
 */
using System;

namespace ObdeNex.AttributeLoader {
	public class CurrentComponents : Private.MultipleFinder {		
		protected override UnityEngine.Object[] LoadObjects (Type type) {
			return mono.GetComponents (type);
		}
	}
}
