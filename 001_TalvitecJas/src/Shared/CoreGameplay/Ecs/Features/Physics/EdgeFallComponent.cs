/*
 * Client component holding an edge-fall vector, plus an extension that keeps the component absent
 * whenever the vector is zero.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client]
    public class EdgeFallComponent : IComponent
    {
        public Vector3 value;
    }

    public static class EdgeFallComponentCompanion
    {
        public static void SetEdgeFall(this ClientEntity entity, Vector3 newValue)
        {
            // Zero means no edge fall, so hasEdgeFall implies a non-zero value.
            if (newValue == Vector3.zero)
            {
                if (entity.hasEdgeFall)
                {
                    entity.RemoveEdgeFall();
                }
                return;
            }
            entity.ReplaceEdgeFall(newValue);
        }
    }
}
