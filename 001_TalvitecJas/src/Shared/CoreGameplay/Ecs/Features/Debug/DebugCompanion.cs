/*
 * Extension helpers that create short-lived debug entities for circles and lines. Each entity gets
 * a Destroy delay of showTime seconds, 0.5 by default, which DebugDestroySystem counts down.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug
{
    public static class DebugCompanion
    {
        public static void DrawDebugCircle(this Contexts contexts, Vector3 center, float radius, Color color, float showTime = 0.5f)
        {
            var entity = contexts.debug.CreateEntity();
            entity.AddDebugCircle(center, radius, color);
            entity.AddDestroy(showTime);
        }
        
        public static void DrawDebugLine(this Contexts contexts, Vector3 from, Vector3 to, Color color, float showTime = 0.5f)
        {
            // Forwards to the DebugContext overload, so the minimum-length check applies here as
            // well.
            DrawDebugLine(contexts.debug, from, to, color, showTime);
        }
        
        public static void DrawDebugLine(this DebugContext context, Vector3 from, Vector3 to, Color color, float showTime = 0.5f)
        {
            // Lines whose squared length is under 0.01, that is shorter than 0.1 units, create no
            // entity.
            if ((from - to).sqrMagnitude < 0.01f)
            {
                // Do not draw trash lines
                return;
            }
            
            var entity = context.CreateEntity();
            entity.AddDebugLine(from, to, color);
            entity.AddDestroy(showTime);
        }
    }
}
