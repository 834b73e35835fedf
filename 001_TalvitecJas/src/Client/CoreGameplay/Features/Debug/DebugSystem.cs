/*
 * Draws debug-context entities each frame as Unity debug shapes. Line entities become a line from
 * From to To, and circle entities become a 20-segment ellipse with equal radii around Center.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Debug
{
    public class DebugSystem : IExecuteSystem
    {
        private readonly IGroup<DebugEntity> _lines;
        private readonly IGroup<DebugEntity> _circles;

        public DebugSystem(Contexts contexts)
        {
            // Groups are live views of the debug context, so entities added later are drawn
            // without querying again.
            _lines = contexts.debug.GetGroup(DebugMatcher.DebugLine);
            _circles = contexts.debug.GetGroup(DebugMatcher.DebugCircle);
        }

        public void Execute()
        {
            foreach (var debugEntity in _lines)
            {
                var line = debugEntity.debugLine;
                UnityEngine.Debug.DrawLine(line.From, line.To, line.Color);
            }

            foreach (var debugEntity in _circles)
            {
                var circle = debugEntity.debugCircle;
                DebugUtils
                    .DrawEllipse(circle.Center, Vector3.forward, Vector3.up, circle.Radius, circle.Radius, 20, circle.Color);
            }
        }
    }
}
