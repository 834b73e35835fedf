/*
 * Client-side ECS component that holds an area checker and passes point-inside queries on to it.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area
{
    [Client]
    public class AreaCheckerComponent : IComponent
    {
        public IInsideAreaChecker checker;

        public bool IsInside(Vector3 pos)
        {
            return checker.IsInside(pos);
        }
    }
}
