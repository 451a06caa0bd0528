/*
 * Array finder returning every match on the host object and each ancestor up to the root. Unlike
 * ParentComponent, a GameObject request keeps the host's own object as the first element.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;
using ObdeNex.AttributeLoader.Private.Parent;

namespace ObdeNex.AttributeLoader
{
	public class ParentComponents : MultipleFinder
	{
		public ParentComponents(bool includeInactive = false)
		{
			InitializeMember(string.Empty, includeInactive);
		}

		public ParentComponents(string gameObjectName, bool includeInactive = false)
		{
			InitializeMember(gameObjectName, includeInactive);
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return this.LoadObjects(mono, includeInactive, type);
		}
	}
}
