/*
 * Marks a point for debugging with a cross of two Debug.DrawLine lines, one along y and one along
 * x, each reaching one unit to both sides of the point. The overloads add a color, a display
 * duration and a size that scales the arm length.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Talvitec.Jas.Shared.Utils
{
    public sealed class DrawUtils
    {
        public static void DrawPoint(Vector3 point)
        {
            Debug.DrawLine(point + Vector3.up, point + Vector3.down);
            Debug.DrawLine(point + Vector3.left, point + Vector3.right);
        }

        public static void DrawPoint(Vector3 point, Color color)
        {
            Debug.DrawLine(point + Vector3.up, point + Vector3.down, color);
            Debug.DrawLine(point + Vector3.left, point + Vector3.right, color);
        }

        public static void DrawPoint(Vector3 point, Color color, float duration)
        {
            Debug.DrawLine(point + Vector3.up, point + Vector3.down, color, duration);
            Debug.DrawLine(point + Vector3.left, point + Vector3.right, color, duration);
        }

        /// <summary>
        /// Example: size 0.5 draws each line from 0.5 below to 0.5 above the point, so the cross is
        /// 1 unit wide.
        /// </summary>
        public static void DrawPoint(Vector3 point, Color color, float duration, float size)
        {
            Debug.DrawLine(point + Vector3.up * size, point + Vector3.down * size, color, duration);
            Debug.DrawLine(point + Vector3.left * size, point + Vector3.right * size, color, duration);
        }
    }
}
