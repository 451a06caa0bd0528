/*
 * Array finder returning every active loaded object of the requested type, or an empty array when
 * there is none.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;

namespace ObdeNex.AttributeLoader
{
	public class TypeComponents : MultipleFinder
	{
		public TypeComponents(string gameObjectName = "")
		{
			InitializeMember(gameObjectName, false);
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return GameObject.FindObjectsOfType(type);
		}
	}
}
