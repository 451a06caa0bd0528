/*
 * Array finder for objects or components by tag, delegating to the shared tag search, with
 * includeInactive fixed at false.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;
using ObdeNex.AttributeLoader.Private.Tag;

namespace ObdeNex.AttributeLoader
{
	public class TagComponents : MultipleFinder
	{
		private string tagName;

		public TagComponents(string tagName, string gameObjectName = "")
		{
			this.tagName = tagName;
			InitializeMember(gameObjectName, false);
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return this.LoadObjects(type, tagName);
		}
	}
}
