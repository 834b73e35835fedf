/*
 * Each frame, handles internal deactivation requests on server ability entities. Unless the entity
 * opts out of the cooldown reset, it is first checked against its cooldown and put on cooldown. It
 * is then deactivated with the reason stored in the request, and a debug line is logged when
 * Deactivate reports success.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    public class ServerInternalDeactivationRequestsSystem :
        IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerInternalDeactivationRequestsSystem>();

        private readonly Contexts                                   _contexts;
        private readonly IGroup<ServerEntity>                       _deactivationRequests;
        /// <summary>
        /// One list kept for the life of the system and passed to IterateOver on every frame.
        /// </summary>
        private readonly List<ServerEntity>                         _iterationBuff;

        public ServerInternalDeactivationRequestsSystem(Contexts contexts)
        {
            _contexts = contexts;
            _iterationBuff = new List<ServerEntity>();
            _deactivationRequests = contexts.server.GetGroup(ServerMatcher.DeactivationInternalRequest);
        }

        public void Execute()
        {
            if (_deactivationRequests.count == 0)
            {
                return;
            }
            foreach (ServerEntity requestEntity in _deactivationRequests.IterateOver(_iterationBuff, true))
            {
                // When the cooldown reset is enabled and the entity is still restricted by its
                // cooldown, the request is skipped in this pass and the entity is not deactivated.
                if (!requestEntity.isDisableResetCooldownOnDeactivation)
                {
                    if (requestEntity.IsRestrictedWithCooldown())
                    {
                        continue;
                    }
                    requestEntity.PutOnCooldown();
                }

                // Deactivate returns a flag, and the debug line is written only when it returns
                // true.
                if (requestEntity.Deactivate(requestEntity.deactivationInternalRequest.reason))
                {
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug(
                            $"Deactivate ability via internal request " +
                            $"(game_id={_contexts.server.game.id.Value}," +
                            $"ability_id={requestEntity.entityIdentity.value}," +
                            $"ability_owner_id={requestEntity.ownerId.Value}," +
                            $"ability_parent_entity_id={requestEntity.parent.Value})"
                        );
                    }
                }
            }
        }
    }
}
