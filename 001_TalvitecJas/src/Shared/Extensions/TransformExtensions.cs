/*
 * Depth-first search for the first transform with the given name. It checks the transform itself,
 * then each child subtree in order, and returns null if none matches.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class TransformExtensions
	{
		public static Transform FindChildRecursive(this Transform transform, string name)
		{
			if (transform.name == name)
			{
				return transform;
			}
            
			for (var i = 0; i < transform.childCount; ++i)
			{
				var result = transform
					.GetChild(i)
					.FindChildRecursive(name);
				
				if (result != null)
				{
					return result;
				}
			}
            
			return null;
		}
	}
}
