/*
 * Searches depth-first by name: it tries Find on the direct children, then recurses into each
 * child in order, returning the first match or null.
 */
using Unity.Entities;
using UnityEngine;

namespace Midalio.Toolbox
{
	public static class TransformUtils
	{
		static public Transform FindChildRecursively(Transform root, string name)
		{
			Transform child = root.Find(name);
			if (child != null)
				return child;

			foreach(Transform t in root)
			{
				child = FindChildRecursively(t, name);
				if (child != null)
					return child;
			}

			return null;
		}
	}
}
