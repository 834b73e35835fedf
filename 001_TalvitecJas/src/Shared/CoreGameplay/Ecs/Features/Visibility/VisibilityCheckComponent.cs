/*
 * Client-side batch of pending visibility raycasts for one tracker, plus a flag that the scheduler
 * sets whenever it rebuilds the batch.
 */
using Entitas;
using Talvitec.Jas.Shared.Collections;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public sealed class VisibilityCheckComponent : IComponent
    {
        public CollectionOfStructs<VisibilityCheckData> checks;
        public bool updated;
    }
}
