/*
 * Behavior tree task that, on start, schedules a spawn RPC for the local player's actor in the
 * configured slot. The spawn position and facing come from a transform and are converted to
 * network form. Each update then checks the client entities owned by that actor and succeeds once
 * one of them has a character.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialSpawnLocalPlayerAction : TutorialEcsActionBase
    {
        [UnityEngine.SerializeField]
        private UnityEngine.Transform _spawnPoint;
        [UnityEngine.SerializeField]
        private uint _slotNumber;
        
        /// <summary>
        /// Captured at start so that OnUpdate looks up entities of the same actor the request was
        /// sent for.
        /// </summary>
        private CcgActorId _actorId;

        public override void OnStart()
        {
            base.OnStart();
            
            var botExtension = BotSpawnExtension.Get();
            _actorId = contexts.client.localPlayer.Id;
            botExtension.ActorId = (uint)_actorId.Value;
            botExtension.SpawnPosition = NetToUnityConverter.ToNet(_spawnPoint.position);
            botExtension.SpawnDirection = NetToUnityConverter.ToNet(_spawnPoint.forward);

            var spawnRequest = SpawnRequest.Get();
            spawnRequest.SlotNumber = _slotNumber;
            spawnRequest.BotExtension = Maybe.Some(botExtension);
            
            Rpc.Rpc.ScheduleRpcCall(contexts, spawnRequest);
        }

        public override TaskStatus OnUpdate()
        {
            var localEntities = contexts.client.GetEntitiesWithOwnerId(_actorId);
            foreach (var entity in localEntities)
            {
                if (entity.hasCharacter)
                {
                    return TaskStatus.Success;
                }
            }

            // Returns Failure rather than Running while no character exists, so this task does not
            // wait for the spawn itself.
            return TaskStatus.Failure;
        }
    }
}
