using UnityEngine;

namespace Talvitec.Jas.Client
{
    public static class TransformUtils
    {
        /// <summary>
        /// Searches direct children only and returns the first whose name matches exactly (ordinal,
        /// case-sensitive), or null.
        /// </summary>
        public static Transform FindChildrenWithName(Transform parent, string childName)
        {
            var childrenCount = parent.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                var child = parent.GetChild(i);
                if (child != null && string.Equals(child.name, childName))
                {
                    return child;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Walks up the parent chain recursively. A transform with no parent returns true only if it is the target.
        /// </summary>
        public static bool ContainsParent(this Transform transform, Transform target)
        {
            if (transform.parent == null)
            {
                return transform == target;
            }
            return transform == target || transform.parent.ContainsParent(target);
        } 
    }
}
