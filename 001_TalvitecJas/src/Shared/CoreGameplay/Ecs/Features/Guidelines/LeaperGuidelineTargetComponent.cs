/*
 * Client-only component storing the world position a leaper guideline points to.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Guidelines
{
    [Client]
    public class LeaperGuidelineTargetComponent : IComponent
    {
        public Vector3 destinationPosition;
    }
}
