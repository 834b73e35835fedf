/*
 * Server-side helpers that add and remove speed factors as standalone replicated entities. Each
 * add creates a new entity, so repeated adds for the same source and target stack as separate
 * factors. Removal destroys every factor entity from the source that is aimed at the target.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public static class PhysicsMoveSpeedFactorComponentHelper
    {
        /// <summary>
        /// Static scratch list that is shared by every call to RemoveSpeedFactor.
        /// </summary>
        private static readonly List<ServerEntity> RemoveFactors = new List<ServerEntity>();
        
        public static ServerEntity AddSpeedFactor(this ServerContext serverContext,
            CcgEntityId targetId, CcgEntityId sourceId, float factor)
        {
            var factorEntity = serverContext.CreateEntity();
            factorEntity.AddReplication<PhysicsMoveSpeedFactorComponent>();
            // The source id goes into the parent field and the target id into target; note the
            // argument order differs from this method's own.
            factorEntity.AddPhysicsMoveSpeedFactor(sourceId, targetId, factor);
            return factorEntity;
        }

        public static void RemoveSpeedFactor(this ServerContext serverContext,
            CcgEntityId targetId, CcgEntityId sourceId)
        {
            try
            {
                // Matches are collected first and destroyed afterwards, because destroying an
                // entity changes the index set being enumerated. The finally block empties the
                // list even if a destroy throws.
                var entities = serverContext.GetEntitiesWithPhysicsMoveSpeedFactorParent(sourceId);
                foreach (var entity in entities)
                {
                    var component = entity.physicsMoveSpeedFactor;
                    if (component.target != targetId)
                    {
                        continue;
                    }

                    RemoveFactors.Add(entity);
                }

                foreach (var factor in RemoveFactors)
                {
                    factor.Destroy();
                }
            }
            finally
            {
                RemoveFactors.Clear();
            }
        }
        
    }
}
