/*
 * Base attribute for all loaders. The public Load records the target component and field, then
 * calls the virtual Load that subclasses override. LoadObject and LoadObjects return null by
 * default.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace ObdeNex.AttributeLoader.Private {
	public class CoreFinder : System.Attribute {
		protected MonoBehaviour mono;
		protected FieldInfo info;

		protected bool includeInactive;
		/// <summary>
		/// An empty name means no name filter in SingleFinder and MultipleFinder.
		/// </summary>
		protected string name = string.Empty;

		protected void InitializeMember (string name, bool includeInactive) {
			this.name = name;
			this.includeInactive = includeInactive;
		}

		protected virtual UnityEngine.Object LoadObject (Type type) {
			return null;
		}
		
		protected virtual UnityEngine.Object[] LoadObjects (Type type) {
			return null;
		}

		protected virtual void Load () {
		}

		//load object.
		public void Load(MonoBehaviour mono, FieldInfo info) {
			this.mono = mono;
			this.info = info;
			//load
			Load();
		}
	}
}
