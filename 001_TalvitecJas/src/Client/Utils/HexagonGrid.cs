/*
 * Editor helper that lays out hexagon grid points as child GameObjects and draws debug gizmos for
 * them. Generate runs from the component's context menu. It clears all children, then creates one
 * child per point from GridUtils.GetHexagonPoints, scaled by scale. OnDrawGizmos reads those
 * children and treats the first one as the center.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public class HexagonGrid : MonoBehaviour
    {
        public int radius = 1;
        public float scale = 1;
        public float height = 1;
    
        public const float OuterRadius = 1;
        public const float InnerRadius = 0.866025404f;
    
        /// <summary>
        /// Six corners on a circle of radius OuterRadius in the XZ plane, 60 degrees apart starting
        /// at +Z; 0.866² + 0.5² ≈ 1 shows each corner lies on that circle.
        /// </summary>
        public static Vector3[] Corners =
        {
            new Vector3(0, 0, OuterRadius),
            new Vector3(InnerRadius, 0, 0.5f * OuterRadius),
            new Vector3(InnerRadius, 0, -0.5f * OuterRadius),
            new Vector3(0, 0, -OuterRadius),
            new Vector3(-InnerRadius, 0, -0.5f * OuterRadius),
            new Vector3(-InnerRadius, 0, 0.5f * OuterRadius),
        };

        [ContextMenu("Generate")]
        void Generate()
        {
            Clear();
            var points = new List<Vector3>();
            GridUtils.GetHexagonPoints(radius, points);

            for (int i = 0; i < points.Count; i++)
            {
                var point = new GameObject($"Point_{i}");
                point.transform.SetParent(transform);
                point.transform.localPosition = new Vector3(points[i].x, points[i].y, points[i].z) * scale;
            }
        }

        void Clear()
        {
            // Detaching before DestroyImmediate makes childCount fall on every pass, so the loop
            // always ends.
            while (transform.childCount > 0)
            {
                var child = transform.GetChild(0);
                child.SetParent(null);
                DestroyImmediate(child.gameObject, false);
            }
        }

 
        void OnDrawGizmos()
        {
            if (transform.childCount == 0)
                return;

            var center = transform.GetChild(0).position;
            for (int i = 0; i < transform.childCount; i++)
            {
                var point = transform.GetChild(i);
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(point.position, 0.1f);
                if (i <= 0)
                    continue;

                // position2 is the midpoint toward the center, raised by height, and the second
                // blue line mirrors it through the point. Example: center (0,0,0), point (2,0,0)
                // and height 1 give lines to (1,1,0) and (3,-1,0).
                var position1 = point.position;
                var position2 = (position1 + center)*.5f + Vector3.up * height;
                var position3 = position2 - position1;
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(position1, position2);
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(position1, position1 - position3);
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(center, position2);
            }
        }
    }
}
