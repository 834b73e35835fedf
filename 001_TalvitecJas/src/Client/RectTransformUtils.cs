/*
 * Tests whether two RectTransforms overlap by converting each rect's min and max corners to world
 * space and comparing the axis-aligned rectangles they span; the z coordinate is dropped when the
 * corners become Vector2.
 */
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public static class RectTransformUtils
    {
        public static bool Overlap(this RectTransform r1, RectTransform r2)
        {
            var rect1 = new Rect()
            {
                min = r1.TransformPoint(r1.rect.min),
                max = r1.TransformPoint(r1.rect.max)
            };
            
            var rect2 = new Rect()
            {
                min = r2.TransformPoint(r2.rect.min),
                max = r2.TransformPoint(r2.rect.max)
            };
            
            return rect1.Overlaps(rect2);
        }
    }
}
