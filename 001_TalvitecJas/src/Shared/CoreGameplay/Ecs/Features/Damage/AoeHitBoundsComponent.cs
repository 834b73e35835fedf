/*
 * Client component holding a Vector3 offset, an integer segment count and X and Z float values.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client]
    public class AoeHitBoundsComponent : IComponent
    {
        public Vector3 Offset;
        public int Segments;
        public float X;
        public float Z;
    }
}
