/*
 * Small GUI helpers. They enumerate an enum's values, hand out one shared dictionary cleared on
 * each read, and find where the ray from a rectangle's centre toward a point meets the rectangle's
 * edge. The edge search tries the crossing with a vertical side and the crossing with a horizontal
 * side, then keeps the nearer one.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public static class Utils
    {
        [PublicAPI]
        public static IEnumerable<T> GetEnums<T>()
        {
            // T must be an enum type, or GetNames throws. Each name is parsed back to its value,
            // so aliases sharing a value are yielded once per name.
            foreach (var s1 in System.Enum.GetNames(typeof(T)))
            {
                yield return (T) System.Enum.Parse(typeof(T), s1);
            }
        }
        
        /// <summary>
        /// Every read clears and returns the same instance, so a caller must finish with it before
        /// the property is read again.
        /// </summary>
        public static Dictionary<string, object> CachedStringObjectDictionary
        {
            get
            {
                CachedDictionary.Clear();
                return CachedDictionary;
            }
        }

        private static readonly Dictionary<string, object> CachedDictionary = new Dictionary<string,object>(20);

        /// <summary>
        /// Возвращает точку на прямоугольнике в направлении желаемой позиции.
        /// </summary>
        /// <param name="boundRect">Контейнер подгоняемой точки</param>
        /// <param name="endPoint">Желаемая точка</param>
        /// <returns>Точку нормальзованную и подогнанную под рамку</returns>
        public static Vector2 GetNearPositionOnRect(this Rect boundRect, Vector2 endPoint)
        {
            // Начало координат в центре рамки
            var oldCenter = boundRect.center;
            // Both the point and the rectangle are shifted so the rectangle's centre is the
            // origin. oldCenter is added back at the end.
            endPoint -= oldCenter;
            boundRect = new Rect(boundRect.position - oldCenter, boundRect.size);

            // Кандидаты на место endPoint
            var candidate1X = Mathf.Clamp(endPoint.x, boundRect.xMin, boundRect.xMax);
            var candidate1Y = Mathf.Clamp(endPoint.y, boundRect.yMin, boundRect.yMax);

            // Первый кандидат для попадания указателя в рамку
            var multx1 = (endPoint - boundRect.center).x < 0 ? -1f : 1f;
            var reAngle1 = Vector2.SignedAngle(endPoint - boundRect.center, new Vector2(multx1 * candidate1X, 0));

            // Scaling the unit direction by candidate1X / cos(angle to the x axis) gives the point
            // on the ray whose x equals candidate1X, which is where the ray crosses a vertical
            // side.
            var pos1 = (candidate1X / Mathf.Cos(reAngle1 * Mathf.Deg2Rad)) * (endPoint - boundRect.center).normalized;
            var answer1 = boundRect.center + pos1 + oldCenter;

            // Второй кандидат для попадания указателя в рамку
            var multy1 = (endPoint - boundRect.center).y < 0 ? -1f : 1f;
            var reAngle3 = Vector2.SignedAngle(endPoint - boundRect.center, new Vector2(0, multy1 * candidate1Y));
            // The same step against the y axis gives the crossing with a horizontal side.
            var pos2 = (candidate1Y / Mathf.Cos(reAngle3 * Mathf.Deg2Rad)) * (endPoint - boundRect.center).normalized;
            var answer2 = boundRect.center + pos2;


            // The shorter vector is the side the ray meets first. For a 10×10 rectangle at the
            // origin and endPoint (20, 10), pos1 is (5, 2.5) and pos2 is (10, 5), so (5, 2.5) is
            // returned. A point already inside, such as (2, 1), comes back unchanged.
            if (pos2.sqrMagnitude > pos1.sqrMagnitude)
                return answer1;
            else return answer2 + oldCenter;
        }
    }
}
