/*
 * Shared tag search for the tag finders. GameObject requests return every active object with the
 * tag; component requests return one component per tagged object that has it.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ObdeNex.AttributeLoader.Private.Tag
{
	public static class TagComponentsExtensions
	{
		public static UnityEngine.Object[] LoadObjects(this CoreFinder coreFinder, Type type, string tagName)
		{
			if (type == typeof(GameObject))
			{
				return GameObject.FindGameObjectsWithTag(tagName);
			}
			else
			{
				// Objects lacking the component are dropped with a warning. With three tagged
				// objects and one lacking it, one warning is logged and two components are
				// returned.
				return GameObject.FindGameObjectsWithTag(tagName).Where(go =>
				{
		            Component component = go.GetComponent(type);
		            
		            if (component != null)
		            {
		            	return true;
		            }
		            else
		            {
		                Debug.LogWarning(string.Format("Don't contain component. GameObject Name: {0} Component Type: {1} ", go.name, type));
		            }
					
					return false;
				}).Select(go =>
				{
					return go.GetComponent(type);
				}).ToArray();
			}
		}
	}
}
