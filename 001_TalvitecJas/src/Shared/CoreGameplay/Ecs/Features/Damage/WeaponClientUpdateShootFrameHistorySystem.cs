/*
 * Records on the client which frame each remote weapon's shots belong to. Once the server state
 * has arrived, it visits every server actor except the local player, and for each of that actor's
 * client weapon entities it finds the matching server weapon. The current shoot frame is read from
 * the AI brain's owner actor when the weapon has an AI brain, or from the actor itself otherwise.
 * It appends (frame, shot count) to the client weapon's history unless that shot count is already
 * recorded, then trims the queue to its newest 50 entries. ShootingManager.GetCurrentShotFrame
 * later searches this queue.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public class WeaponClientUpdateShootFrameHistorySystem : IExecuteSystem
    {
        /// <summary>
        /// When a 51st entry arrives the oldest is dequeued, so a lookup for a shot older than the
        /// kept window resolves to the oldest remaining frame.
        /// </summary>
        private const int HistorySize = 50;
        private static readonly ILog Log = LogManager.CreateLog<WeaponClientUpdateShootFrameHistorySystem>();

        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _actors;

        public WeaponClientUpdateShootFrameHistorySystem(Contexts contexts)
        {
            _contexts = contexts;
            _actors = _contexts.server.GetGroup(ServerMatcher.Actor);
        }

        public void Execute()
        {
            var client = _contexts.client;

            // No history is written before the first server state.
            if (!client.isServerStateReceived)
            {
                return;
            }

            var localPlayerId = client.localPlayer.Id;
            var serverContext = _contexts.server;

            foreach (var serverActor in _actors)
            {
                var ownerId = serverActor.actor.ActorId;
                // The local player's shots use its own counter in ShootingManager, so no history
                // is kept for them.
                if (ownerId == localPlayerId)
                {
                    continue;
                }

                foreach (var clientWeaponEntity in client.GetEntitiesWithOwnerId(ownerId))
                {
                    // Entities with this owner id that are not weapons are skipped.
                    if (!clientWeaponEntity.hasWeapon)
                    {
                        continue;
                    }

                    var serverWeaponEntity = serverContext.GetEntityWithEntityIdentity(clientWeaponEntity.entityIdentity.value);

                    if (serverWeaponEntity == null)
                    {
                        Log.Warn($"Server weapon not found (entity_id={clientWeaponEntity.entityIdentity.value})");
                        continue;
                    }

                    uint shootFrame;

                    // AI-driven weapons take the frame of the brain's owner actor; an owner that
                    // is missing or has no frame yet skips this weapon for the frame.
                    if (serverWeaponEntity.hasAiBrain)
                    {
                        var aiOwner = _contexts.server.GetEntityWithActor(serverWeaponEntity.aiBrain.ownerId);
                        if (aiOwner == null || !aiOwner.hasShootFrame)
                        {
                            // actor is not initialized yet
                            continue;
                        }

                        shootFrame = aiOwner.shootFrame.value;
                    }
                    else
                    {
                        if (!serverActor.hasShootFrame)
                        {
                            // actor is not initialized yet
                            continue;
                        }

                        shootFrame = serverActor.shootFrame.value;
                    }

                    var clientWeapon = clientWeaponEntity;
                    // The initialiser creates or empties the queue so that a newly added component
                    // starts with no entries.
                    var shootFrameHistoryComponent = clientWeapon.GetOrAdd<ShootFrameHistoryComponent>(cmp =>
                    {
                        cmp.history ??= new Queue<ShootFrameHistoryComponent.FrameInfo>();
                        cmp.history.Clear();
                    });

                    // A weapon with no shot count is recorded as shot 0.
                    var shotsCount = serverWeaponEntity.hasShotsCount ? serverWeaponEntity.shotsCount.value : 0;

                    var history = shootFrameHistoryComponent.history;

                    // An existing entry is kept, not updated, so each shot count keeps the frame
                    // first seen for it. Example: shot 7 seen at frame 40 and again at frame 41
                    // stays recorded at 40.
                    var alreadyExists = false;
                    foreach (var frameInfo in history)
                    {
                        if (frameInfo.ShotNumber == shotsCount)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }

                    if (!alreadyExists)
                    {
                        history.Enqueue(new ShootFrameHistoryComponent.FrameInfo(shootFrame, shotsCount));
                    }

                    while (history.Count > HistorySize)
                    {
                        history.Dequeue();
                    }
                }
            }
        }
    }
}
