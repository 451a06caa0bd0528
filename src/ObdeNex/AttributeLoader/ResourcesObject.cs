/*
 * Finder that loads one asset of the requested type from the Resources path given to its
 * constructor, or null when none matches.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;

namespace ObdeNex.AttributeLoader
{
	public class ResourcesObject : SingleFinder
	{
		private string path;

		public ResourcesObject(string path)
		{
			this.path = path;
		}

		protected override UnityEngine.Object LoadObject(Type type)
		{
			return Resources.Load(path, type);
		}
	}
}
