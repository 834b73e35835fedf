/*
 * Client-side helpers that choose the frame number a shot is attributed to and that gather the
 * local player's hits. For the local player, or an AI whose brain belongs to the local player, the
 * frame comes from a per-player counter. That counter advances by one on the first query after
 * ResetShotFrame flags it. For anyone else, the frame is looked up in the weapon's shoot-frame
 * history, which WeaponClientUpdateShootFrameHistorySystem fills. RegisterHitToVictim sums hit
 * counts and damage per client frame, server frame, source and target into an accumulator on the
 * local player's entity, but only during battle.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public static class ShootingManager
    {
        /// <summary>
        /// Example: with no ShootFrame yet, actor 3's counter starts from 3 * 50000 = 150000.
        /// </summary>
        private const uint ActorFrameSpaceOffset = 50_000;
        private static readonly ILog Log = LogManager.CreateLog("ShootingManager");

        public const uint IgnoreHits = 0;

        public static uint GetCurrentShotFrame(this Contexts contexts, [NotNull] ClientEntity weapon)
        {
            var ownerId = weapon.ownerId.Value;
            var localActorId = contexts.client.localPlayer.Id;

            if (localActorId == ownerId)
            {
                return GetLocalPlayerShootFrame(contexts);
            }

            var actorEntity = contexts.server.GetEntityWithActor(ownerId);
            if (actorEntity == null)
            {
                // An owner with no server actor entity gets frame 0.
                return 0;
            }

            // An AI whose brain belongs to the local player shares the local player's counter.
            if (actorEntity.hasAiBrain && actorEntity.aiBrain.ownerId == localActorId)
            {
                return GetLocalPlayerShootFrame(contexts);
            }

            // Searches from oldest to newest and returns the frame of the first entry whose shot
            // number is at least the weapon's current shot count. Example: entries (frame 10, shot
            // 3) and (frame 12, shot 5) give frame 12 for shot 4. Shot 6 matches nothing and falls
            // through to frame 13 with an error.
            var shotNumber = weapon.shotsCount.value;
            var historyQueue = weapon.shootFrameHistory.history;
            var historyLength = historyQueue.Count;

            if (historyLength == 0)
            {
                Log.Error("Unexpected length of shot frames history (history_length=0)");
                return 0;
            }

            // With a single entry, a shot count beyond it resolves to that entry's frame plus one.
            if (historyLength == 1)
            {
                var frameInfo = historyQueue.Peek();
                if (shotNumber <= frameInfo.ShotNumber)
                {
                    return frameInfo.Frame;
                }

                Log.Error("Future shoot frame resolved: " + (frameInfo.Frame + 1));
                return frameInfo.Frame + 1;
            }

            uint prevFrame = 0;
            foreach (var frameInfo in historyQueue)
            {
                if (shotNumber <= frameInfo.ShotNumber)
                {
                    return frameInfo.Frame;
                }

                prevFrame = frameInfo.Frame;
            }

            Log.Error("Future shoot frame resolved: " + (prevFrame + 1));
            return prevFrame + 1;
        }

        public static uint GetLocalPlayerShootFrame(this Contexts contexts)
        {
            var localPlayerId = contexts.client.localPlayer.Id;
            var localPlayerEntity = contexts.client.GetEntityWithActor(localPlayerId);

            var shootFrame = localPlayerEntity.hasShootFrame ? localPlayerEntity.shootFrame.value : (uint)(localPlayerId.Value * ActorFrameSpaceOffset);
            // Without a pending reset the same frame is returned, so all shots between two resets
            // share one frame number.
            if (!localPlayerEntity.isShootReset)
            {
                return shootFrame;
            }

            // Example: a counter at 150000 with a reset pending returns 150001, stores it and
            // clears the flag, so the next query returns 150001 again.
            var newShootFrame = shootFrame + 1;
            localPlayerEntity.ReplaceShootFrame(newShootFrame);
            localPlayerEntity.isShootReset = false;
            return newShootFrame;
        }

        public static uint GetLocalPlayerShootBeholderFrame(this Contexts contexts)
        {
            var localPlayerId = contexts.client.localPlayer.Id;
            var localPlayerEntity = contexts.client.GetEntityWithActor(localPlayerId);

            // Works like the shot counter but starts from 0, with no per-player offset.
            var shootFrame = localPlayerEntity.hasShootBeholderFrame ? localPlayerEntity.shootBeholderFrame.value : 0u;
            if (!localPlayerEntity.isShootBeholderFrameReset)
            {
                return shootFrame;
            }

            var newShootFrame = shootFrame + 1;
            localPlayerEntity.ReplaceShootBeholderFrame(newShootFrame);
            localPlayerEntity.isShootBeholderFrameReset = false;
            return newShootFrame;
        }

        public static void ResetShotFrame(this Contexts contexts, CcgActorId playerActorId)
        {
            // Setting both flags makes the next query of each counter advance it once.
            var safe = contexts.client.GetEntityWithActor(playerActorId);
            safe.isShootReset = true;
            safe.isShootBeholderFrameReset = true;
        }

        public static void RegisterHitToVictim(this Contexts contexts, uint clientShotFrame, uint serverShotFrame, CcgEntityId sourceId, CcgEntityId targetId, int damage)
        {
            var gameEntity = contexts.server.gameEntity;
            // Hits outside battle, or before any game state exists, are dropped.
            if (!gameEntity.hasGameState || gameEntity.gameState.state != GameStates.Battle)
            {
                return;
            }

            var localPlayerEntity = contexts.client.GetEntityWithActor(contexts.client.localPlayer.Id);
            if (!localPlayerEntity.hasHitsAccumulator)
            {
                // CreateComponent may hand back a pooled instance, so the dictionary is created if
                // missing and cleared before the component is added.
                var compHitsAccumulator = localPlayerEntity.CreateComponent<HitsAccumulatorComponent>(ClientComponentsLookup.HitsAccumulator);
                compHitsAccumulator.hits ??= new Dictionary<ClientHitKey, HitsAccumulatorComponent.HitsHolder>();
                compHitsAccumulator.hits.Clear();
                localPlayerEntity.AddComponent(ClientComponentsLookup.HitsAccumulator, compHitsAccumulator);
            }

            var hitsAccumulator = localPlayerEntity.hitsAccumulator;

            var key = new ClientHitKey(clientShotFrame, serverShotFrame, sourceId, targetId);
            var hits = hitsAccumulator.hits;
            // A key seen for the first time starts at count 1 with this hit's damage.
            if (!hits.TryGetValue(key, out var hitsHolder))
            {
                hits.Add(key, new HitsAccumulatorComponent.HitsHolder {count = 1, damage = damage});
            }
            else
            {
                hitsHolder.count++;
                hitsHolder.damage += damage;
            }
        }
    }
}
