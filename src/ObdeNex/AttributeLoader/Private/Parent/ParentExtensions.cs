/*
 * Shared ancestor search for the parent finders, starting at the host itself.
 */
using System.Linq;
using UnityEngine;

namespace ObdeNex.AttributeLoader.Private.Parent
{
	public static class ParentExtensions
	{
		public static UnityEngine.Object[] LoadObjects(this CoreFinder core, MonoBehaviour mono, bool includeInactive, System.Type type)
		{
			if (type == typeof(GameObject))
			{
				// Every GameObject has a Transform, so mapping the Transforms gives the host and
				// each ancestor.
				return mono.GetComponentsInParent<Transform>(includeInactive).Select(t => t.gameObject).ToArray();
			}
			else
			{
				return mono.GetComponentsInParent(type, includeInactive);
			}
		}
	}
}
