/*
 * Projects a world-space box onto the screen through a camera and returns the smallest screen
 * rectangle around the projected corners. The Renderer overload passes the renderer's world bounds
 * to the Bounds overload.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class CcgBoundsUtils
    {
        /// <summary>
        /// Builds each corner as center plus or minus the extents on every axis, projects it with
        /// WorldToScreenPoint and widens the running min and max on x and y; the projected depth in
        /// z is not used.
        /// </summary>
        public static Rect CalcOnScreenBounds(ICamera camera, Bounds bounds)
        {
            // Mins start at float.MaxValue and maxes at float.MinValue, so the first projected
            // corner sets all four.
            float maxX = float.MinValue, minX = float.MaxValue, maxY = float.MinValue, minY = float.MaxValue;

            Vector3 center = bounds.center;
            Vector3 extents = bounds.extents;
            Vector3 screenPoint;
            // Corner signs read as x, y, z: this one is (+,+,+), and the blocks below cover all
            // eight sign combinations of the box.
            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);

            screenPoint = camera.Camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z));
            maxX = Math.Max(maxX, screenPoint.x); maxY = Math.Max(maxY, screenPoint.y);
            minX = Math.Min(minX, screenPoint.x); minY = Math.Min(minY, screenPoint.y);
            
            // Rect takes x, y, width and height, so the size is max minus min. Example: corners
            // landing between x 100 and 180 and y 40 and 90 give Rect(100, 40, 80, 50), in screen
            // pixels with y counted from the bottom as WorldToScreenPoint gives it.
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static Rect CalcOnScreenBounds(ICamera camera, Renderer renderer)
        {
            return CalcOnScreenBounds(camera, renderer.bounds);
        }
    }
}
