/*
 * Base for components that correct a rig each tick: Init once with shared contexts and a hit-scan
 * service, then an optional before step and the main CustomUpdate.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public abstract class BaseCorrector : MonoBehaviour
    {
        public abstract int Priority { get; }

        public abstract void Init(Contexts contexts, HitScansService hitScansService);

        public abstract void CustomUpdate(float deltaTime);

        public virtual void CustomBeforeUpdate(float deltaTime)
        {
        }
    }
}
