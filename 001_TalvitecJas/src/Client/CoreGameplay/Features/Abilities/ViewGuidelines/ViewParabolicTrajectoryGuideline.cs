/*
 * Draws a parabolic trajectory as a line renderer from precomputed points. It skips the first
 * clampStartDistance of path length, so the line starts that far along the path, and it widens the
 * line's end as the trajectory distance grows toward maxDistance.
 */
using UnityEngine;
using Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.ViewGuidelines
{
    public class ViewParabolicTrajectoryGuideline : MonoBehaviour
    {
        [SerializeField] private LineRenderer lineRenderer;

        [SerializeField] private float startWidth = 0.1f;
        [SerializeField] private float endWidth = 0.3f;

        [SerializeField] private float clampStartDistance;
        [SerializeField] private float minDistance = 10.0f;
        [SerializeField] private float maxDistance = 120.0f;
        
        public void Draw(ParabolicTrajectoryBuildData data)
        {
            // Clamp start
            var clampedDistance = 0.0f;
            var clampedPoint = 0;
            var clampedPosition = Vector3.zero;

            // Walks the segments and sums their lengths; a segment is dropped whole while the
            // running total stays under clampStartDistance. Example: with points 1 unit apart and
            // clampStartDistance 2.5, segments 0–1 and 1–2 are dropped (clampedPoint 2,
            // clampedDistance 2), then segment 2–3 gives interp 0.5, so the line starts halfway
            // between points 2 and 3.
            for (int i = 1; i < data.Points.Count; i++)
            {
                var prevPoint = data.Points[i - 1];
                var currPoint = data.Points[i];
                var localDistance = (currPoint - prevPoint).magnitude;

                if (localDistance + clampedDistance < clampStartDistance)
                {
                    clampedDistance += localDistance;
                    clampedPoint++;
                }
                else
                {
                    var interp = (clampStartDistance - clampedDistance) / localDistance;
                    clampedPosition = Vector3.Lerp(prevPoint, currPoint, interp);
                    
                    break;
                }
            }

            // One position per remaining point; the first of them is replaced by the interpolated
            // start rather than added as an extra point.
            var positionCount = data.Points.Count - clampedPoint; 
            if (lineRenderer.positionCount != positionCount)
            {
                lineRenderer.positionCount = positionCount;
            }

            // Start
            lineRenderer.startWidth = startWidth;

            var isFirst = true;
            // Set
            for (int i = clampedPoint; i < data.Points.Count; i++)
            {
                // Clamped start
                lineRenderer.SetPosition(i - clampedPoint, isFirst ? clampedPosition : data.Points[i]);

                isFirst = false;
            }

            // End
            lineRenderer.endWidth = Mathf.Lerp(startWidth, endWidth, Mathf.InverseLerp(0, maxDistance, data.Distance));
        }

        public void SetVisible(bool isVisible)
        {
            lineRenderer.enabled = isVisible;
        }
    }
}
