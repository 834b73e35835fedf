/*
 * Assigns and reassigns which online player runs each AI-controlled or bot entity on the server.
 * Entities without a brain get a random online player, and entities whose brain player is missing
 * or offline move to a new one. A per-Execute map sends every entity of the same lost brain to the
 * same replacement. The map is cleared in finally, even if resolution throws.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiServerTransferControlToOnlinePlayerSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<AiServerTransferControlToOnlinePlayerSystem>();
        
        private readonly Contexts _contexts;
        private readonly IAiBrainResolver _aiBrainResolver;
        private readonly IGroup<ServerEntity> _entities;
        private readonly Dictionary<CcgActorId, CcgActorId> _brainsMap;

        public AiServerTransferControlToOnlinePlayerSystem(Contexts contexts, IAiBrainResolver aiBrainResolver)
        {
            _contexts = contexts;
            _aiBrainResolver = aiBrainResolver;
            _entities = contexts.server.GetGroup(ServerMatcher.AnyOf(ServerMatcher.AiBrain, ServerMatcher.Bot));
            _brainsMap = new Dictionary<CcgActorId, CcgActorId>();
        }

        public void Execute()
        {
            try
            {
                var serverContext = _contexts.server;
                foreach (var serverEntity in _entities)
                {
                    if (!ResolveNewAiBrainOwner(serverContext, serverEntity, out var newAiBrainId))
                    {
                        continue;
                    }
                    
                    serverEntity.ReplaceAiBrain(newAiBrainId);
                    if (Log.IsDebugEnabled())
                    {
                        // Entities with an Actor are identified by actor id, others by entity
                        // identity.
                        var identityString = serverEntity.hasActor
                            ? $"(actor_id={serverEntity.actor.ActorId.Value})"
                            : $"(entity_id={serverEntity.entityIdentity.value})";
                        
                        Log.Debug("Entity AI brain resolved: " +
                            $"(ai_entity={identityString}," +
                            $"ai_brain={newAiBrainId})" +
                            LogUtils.DumpSignificantEntity(serverContext, serverEntity));
                    }
                }
            }
            finally
            {
                _brainsMap.Clear();
            }
        }

        /// <summary>
        /// Returns false, leaving the entity unchanged, when the current brain is online or when no
        /// online player exists. Example: entities A and B are both owned by offline player P. A
        /// resolves random player Q and stores P→Q, then B reuses Q.
        /// </summary>
        private bool ResolveNewAiBrainOwner(ServerContext server, ServerEntity entityUnderAiControl, out CcgActorId newAiBrainId)
        {
            if (!entityUnderAiControl.hasAiBrain)
            {
                return _aiBrainResolver.ResolverAiBrain().TryGet(out newAiBrainId);
            }
            
            var currentAiBrainId = entityUnderAiControl.aiBrain.ownerId;
            var brainEntity = server.GetEntityWithActor(currentAiBrainId);
            // A brain with no server entity counts as offline.
            if (brainEntity != null && brainEntity.isOnline)
            {
                newAiBrainId = null;
                return false;
            }

            if (_brainsMap.TryGetValue(currentAiBrainId, out newAiBrainId))
            {
                return true;
            }

            if (!_aiBrainResolver.ResolverAiBrain().TryGet(out newAiBrainId))
            {
                return false;
            }

            _brainsMap.Add(currentAiBrainId, newAiBrainId);
            return true;
        }
    }
}
