/*
 * Layout helpers: rounding local positions to whole units, optionally over a whole hierarchy, and
 * placing a transform directly before or after a target sibling.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI
{
    public static class TransformExtensions
    {
        public static void RoundPosition(this Transform transform, bool includeChildren = true)
        {
            if (includeChildren)
            {
                // Rounds this node alone, then recurses into every child with children included,
                // so the whole subtree is rounded depth-first.
                RoundPosition(transform, false);
                for (var i = 0; i < transform.childCount; i++)
                {
                    RoundPosition(transform.GetChild(i), true);
                }
            }
             else
            {
                var localPosition = transform.localPosition;
                transform.localPosition = new Vector3(Mathf.RoundToInt(localPosition.x), Mathf.RoundToInt(localPosition.y), Mathf.RoundToInt(localPosition.z));
            }
        }
        
        public static void SetTransformAfterOrBefore(this Transform currentTransform, Transform target,
            bool isBefore)
        {
            if (currentTransform.parent != target.parent)
                currentTransform.SetParent(target.parent);

            var targetIndex = target.GetSiblingIndex();
            var needIndex = isBefore ? targetIndex - 1 : targetIndex + 1;
            var currentIndex = currentTransform.GetSiblingIndex();
            if (needIndex != currentIndex)
            {
                // When the transform already sits on the far side of the target, the target's
                // index is the right slot. E.g. current 5, target 2, before: index 2 pushes the
                // target to 3.
                if (isBefore)
                    currentTransform.SetSiblingIndex(currentIndex > targetIndex ? targetIndex : needIndex);
                else
                    currentTransform.SetSiblingIndex(currentIndex < targetIndex ? targetIndex : needIndex);
            }
        }
    }
}
