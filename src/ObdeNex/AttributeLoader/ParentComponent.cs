/*
 * Finder that resolves a field to the host behaviour's parent GameObject, or to components found
 * from the host upward through its ancestors.
 */
using System;
using System.Linq;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;
using ObdeNex.AttributeLoader.Private.Parent;

namespace ObdeNex.AttributeLoader
{
	public class ParentComponent : SingleFinder
	{
		public ParentComponent(bool includeInactive = false)
		{
			InitializeMember(string.Empty, includeInactive);
		}

		public ParentComponent(string gameObjectName, bool includeInactive = false)
		{
			InitializeMember(gameObjectName, includeInactive);
		}

		protected override UnityEngine.Object LoadObject(Type type)
		{
			// A GameObject request means the direct parent only, and a root object yields null.
			if (type == typeof(GameObject))
			{
				if (mono.transform.parent == null)
				{
					return null;
				}
				
				return mono.transform.parent.gameObject;
			}
            else
            {
			    // GetComponentInParent checks the host object itself before its ancestors, and
			    // this call passes no includeInactive flag.
			    return mono.GetComponentInParent(type);
            }
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			var objects = this.LoadObjects(mono, includeInactive, type);
			// The GameObject list starts with this object's own, which is no parent, as LoadObject reads it.
			return type == typeof(GameObject) ? objects.Skip(1).ToArray() : objects;
		}
	}
}
