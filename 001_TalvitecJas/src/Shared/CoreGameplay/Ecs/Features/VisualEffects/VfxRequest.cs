/*
 * A client component that asks VfxClientSystem for an effect by name at a world position and
 * normal; an optional gameObject makes the effect follow that object.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects
{
    [Client]
    public class VfxRequest : IComponent
    {
        public string effectName;
        public Vector3 position;
        public Vector3 normal;
        public GameObject gameObject;
    }
}
