/*
 * Generates points of a hexagonal lattice inside a disc around the origin, and finds a ground hit
 * between two points with physics linecasts. GetHexagonPoints flood-fills the lattice through
 * recursive MakeHexagonPoint calls, then sorts the points by distance from the origin.
 * SnapPointToGround tries an arched path first and falls back to a vertical probe.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class GridUtils
    {
        #region Points Generation

        private const float OuterRadius = 1f;
        private const float InnerRadius = OuterRadius * 0.866025404f; // Mathf.Sqrt(3)/2
        private const float GroundFindMul = 5;
        /// <summary>
        /// Six hexagon corner directions of length 1 in the XZ plane; MakeHexagonPoint steps twice
        /// this, so neighbouring lattice points lie 2 units apart.
        /// </summary>
        private static readonly Vector3[] Corners = {
            new Vector3(0f, 0f, OuterRadius),
            new Vector3(InnerRadius, 0f, OuterRadius * 0.5f),
            new Vector3(InnerRadius, 0f, -OuterRadius * 0.5f),
            new Vector3(0f, 0f, -OuterRadius),
            new Vector3(-InnerRadius, 0f, -OuterRadius * 0.5f),
            new Vector3(-InnerRadius, 0f, OuterRadius * 0.5f),
        };

        /// <summary>
        /// The list isn't cleared, so points already in it take part in the duplicate check and the
        /// sort. Example: radius 2 gives the origin plus six points at distance 2, seven in all;
        /// the next ring at about 3.46 is cut off.
        /// </summary>
        public static void GetHexagonPoints(int radius, List<Vector3> points)
        {
            MakeHexagonPoint(radius * radius, Vector3.zero, points);
            points.Sort((x, y) =>
            {
                var delta = x.sqrMagnitude - y.sqrMagnitude;
                return delta > 0 ? 1 : delta < 0 ? -1 : 0;
            });
        }

        private static void MakeHexagonPoint(float sqrRadius, Vector3 position, List<Vector3> points)
        {
            // The 0.01 slack keeps points lying exactly on the radius despite float error.
            if (position.sqrMagnitude > sqrRadius + 0.01f) {
                return;
            }

            // A point within about 0.32 units (squared 0.1) of one already found counts as
            // visited, which ends that branch of the recursion.
            foreach (var p in points) {
                if ((p - position).sqrMagnitude < 0.1f) {
                    return;
                }
            }

            points.Add(position);

            foreach (var corner in Corners) {
                MakeHexagonPoint(sqrRadius, position + corner * 2, points);
            }
        }

        #endregion


        /// <summary>
        /// Casts from to a midpoint raised maxHeight above halfway, then on to the target, then
        /// down from the target for five times maxHeight; the first hit wins. When from equals to,
        /// or all three miss, a final cast runs from half maxHeight above the target down to five
        /// times maxHeight below it; null means nothing on mask was hit.
        /// </summary>
        public static RaycastHit? SnapPointToGround(Vector3 from, Vector3 to, float maxHeight, int mask)
        {
            if (from != to) {
                var middle = (from + to) * 0.5f + Vector3.up * maxHeight;
                if (Physics.Linecast(from, middle, out var hit1, mask)) {
                    return hit1;
                }

                if (Physics.Linecast(middle, to, out var hit2, mask)) {
                    return hit2;
                }

                if (Physics.Linecast(to, to + maxHeight * GroundFindMul * Vector3.down, out var hit3, mask)) {
                    return hit3;
                }
            }

            if (Physics.Linecast(to + Vector3.up * (maxHeight * 0.5f), to + maxHeight * GroundFindMul * Vector3.down, out var hit, mask)) {
                return hit;
            }

            return null;
        }
    }
}
