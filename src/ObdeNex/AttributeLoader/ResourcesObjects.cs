/*
 * Finder that loads every asset of the requested type at the given Resources path, with an empty
 * array when none match.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;

namespace ObdeNex.AttributeLoader
{
	public class ResourcesObjects : MultipleFinder
	{
		private string path;
		
		public ResourcesObjects(string path)
		{
			this.path = path;
		}
		
		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return Resources.LoadAll(path, type);
		}
	}
}
