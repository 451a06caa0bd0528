/*
 * Finder for one object or component by tag, with includeInactive fixed at false; LoadObjects
 * delegates to the shared tag search.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;
using ObdeNex.AttributeLoader.Private.Tag;

namespace ObdeNex.AttributeLoader
{
	public class TagComponent : SingleFinder
	{
		private string tagName;

		public TagComponent(string tagName, string gameObjectName = "")
		{
			this.tagName = tagName;
			InitializeMember(gameObjectName, false);
		}

		protected override UnityEngine.Object LoadObject(Type type)
		{
			GameObject go = GameObject.FindGameObjectWithTag(tagName);

			if (go != null)
			{
				if (type == typeof(GameObject))
				{
                    return go;
				}

				// Only the single object FindGameObjectWithTag returns is checked. If it lacks the
				// component, a warning is logged and null returned without trying other tagged
				// objects.
				Component component = go.GetComponent(type);

				if (component)
				{
					return component;
				}

				Debug.LogWarning(string.Format("Don't contain component. GameObject Name: {0} Component Type: {1} ", go.name, type));
			}
			
			return null;
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return this.LoadObjects(type, tagName);
		}
	}
}
