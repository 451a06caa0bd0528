/*
 * Base component that loads its attribute fields once in Awake; overrides must call base.Awake.
 */
using UnityEngine;

namespace ObdeNex.AttributeLoader {
	public abstract class AttributeLoaderBaseBehaviour : MonoBehaviour {
		protected virtual void Awake () {
			AttributeLoader.Load (this, true);
		}
		protected AttributeLoaderBaseBehaviour () {
		}
	}
}
