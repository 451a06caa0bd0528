/*
 * Finder that looks up by type across loaded scenes: one active object of the type, or null, for a
 * single field, and all active ones for an array.
 */
using System;
using UnityEngine;
using ObdeNex.AttributeLoader.Private;

namespace ObdeNex.AttributeLoader
{
	public class TypeComponent : SingleFinder
	{
		public TypeComponent(string gameObjectName = "")
		{
			InitializeMember(gameObjectName, false);
		}

		protected override UnityEngine.Object LoadObject(Type type)
		{
			return GameObject.FindObjectOfType(type);
		}

		protected override UnityEngine.Object[] LoadObjects(Type type)
		{
			return GameObject.FindObjectsOfType(type);
		}
	}
}
