/*
 * Editor debug helpers that draw ellipses, cones, boxes and spheres with Unity's line and gizmo
 * calls. The ellipse and cone methods share one point loop: walk the angle in 360/segments steps,
 * place each point at sin times radiusX and cos times radiusY, and join it to the previous point.
 * The Gizmos-based methods set Gizmos.color for their own lines and then put the caller's color
 * back.
 */
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public static class DebugUtils
    {
        /// <summary>
        /// Draws through Debug.DrawLine, so it does not have to be called from a gizmo callback,
        /// unlike the Gizmos-based methods below.
        /// </summary>
        public static void DrawEllipse(Vector3 pos, Vector3 forward, Vector3 up, float radiusX, float radiusY, int segments,
            Color color)
        {
            var angle = 0f;
            // LookRotation maps local Z onto up and local Y toward forward, so the ellipse lies in
            // the plane at right angles to up, with radiusY along forward and radiusX to the side.
            var rot = Quaternion.LookRotation(up, forward);
            var lastPoint = Vector3.zero;
            var thisPoint = Vector3.zero;

            // Takes segments + 1 points so the last point, at 360 degrees, lands on the first and
            // closes the loop. For example, segments 4 gives (0,rY), (rX,0), (0,-rY), (-rX,0),
            // (0,rY) and four lines. With segments 0 the loop runs once and draws nothing.
            for (var i = 0; i < segments + 1; i++)
            {
                thisPoint.x = Mathf.Sin(Mathf.Deg2Rad * angle) * radiusX;
                thisPoint.y = Mathf.Cos(Mathf.Deg2Rad * angle) * radiusY;

                // The first pass only seeds lastPoint, since there is no previous point to join
                // yet.
                if (i > 0)
                {
                    Debug.DrawLine(rot * lastPoint + pos, rot * thisPoint + pos, color);
                }

                lastPoint = thisPoint;
                angle += 360f / segments;
            }
        }

        public static void DrawEllipseGizmo(Vector3 pos, Vector3 forward, Vector3 up, float radiusX, float radiusY, int segments,
            Color color)
        {
            var angle = 0f;
            var rot = Quaternion.LookRotation(up, forward);
            var lastPoint = Vector3.zero;
            var thisPoint = Vector3.zero;

            var oldColor = Gizmos.color;
            Gizmos.color = color;

            for (var i = 0; i < segments + 1; i++)
            {
                thisPoint.x = Mathf.Sin(Mathf.Deg2Rad * angle) * radiusX;
                thisPoint.y = Mathf.Cos(Mathf.Deg2Rad * angle) * radiusY;

                if (i > 0)
                {
                    Gizmos.DrawLine(rot * lastPoint + pos, rot * thisPoint + pos);
                }

                lastPoint = thisPoint;
                angle += 360f / segments;
            }

            Gizmos.color = oldColor;
        }

        /// <summary>
        /// Points are built in the transform's local space at z = distance, so the ring sits in
        /// front of the transform along its local Z and follows its rotation and scale.
        /// </summary>
        public static void DrawCone(Transform localTransform, float distance, float radiusX, float radiusY, int segments,
            Color color)
        {
            var angle = 0f;
            var lastPoint = Vector3.zero;
            var thisPoint = Vector3.zero;

            var oldColor = Gizmos.color;
            Gizmos.color = color;

            for (var i = 0; i < segments + 1; i++)
            {
                thisPoint.x = Mathf.Sin(Mathf.Deg2Rad * angle) * radiusX;
                thisPoint.y = Mathf.Cos(Mathf.Deg2Rad * angle) * radiusY;
                thisPoint.z = distance;

                if (i > 0)
                {
                    Gizmos.DrawLine(localTransform.TransformPoint(lastPoint), localTransform.TransformPoint(thisPoint));
                    // Spokes from the transform's origin to each ring point give the cone's sides.
                    // The 360-degree point repeats the 0-degree one, so every ring point gets a
                    // spoke even though the first pass draws none.
                    Gizmos.DrawLine(localTransform.position, localTransform.TransformPoint(thisPoint));
                }

                lastPoint = thisPoint;
                angle += 360f / segments;
            }

            Gizmos.color = oldColor;
        }

        public static void DrawBoxGizmo(Vector3 center, Vector3 size, Color color, float alpha = 1f)
        {
            var oldColor = Gizmos.color;

            // The fill uses the given alpha, while the wire outline after it keeps color's own
            // alpha.
            Gizmos.color = new Color(color.r, color.g, color.b, alpha);
            Gizmos.DrawCube(center, size);

            Gizmos.color = color;
            Gizmos.DrawWireCube(center, size);

            Gizmos.color = oldColor;
        }

        public static void DrawCapsule(Vector3 center, Vector3 size, Color color, float alpha = 1f)
        {
            var oldColor = Gizmos.color;

            Gizmos.color = new Color(color.r, color.g, color.b, alpha);
            // Only size.x is used, as the sphere's radius.
            Gizmos.DrawSphere(center, size.x);

            Gizmos.color = color;
            Gizmos.DrawWireSphere(center, size.x);

            Gizmos.color = oldColor;
        }
    }
}
