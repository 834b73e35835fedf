/*
 * Starts and ends ability-linked camera influences each frame. For an ability flagged as activated
 * this frame, its parent character's activation component runs its enter behaviours. Each
 * influence entity is then checked against its server ability and that ability's character. It is
 * removed from the camera and destroyed when that link is gone, the character is dead or destroyed
 * without delay, a watched ability is inactive, or its lifetime has run out. Creation runs before
 * cleanup in every Execute.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Features.Camera
{
    public static class CameraInfluenceSystemGroup
    {
        /// <summary>
        /// Wraps the single system in an array for feature registration.
        /// </summary>
        public static IEnumerable<ISystem> Create(Contexts contexts)
        {
            return new ISystem[]
            {
                new CameraInfluenceSystem(contexts),
            };
        }
    }

    public class CameraInfluenceSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<CameraInfluenceSystem>();

        private readonly IGroup<ClientEntity> _cameraInfluences;
        private readonly Contexts _contexts;

        /// <summary>
        /// Reused buffer of influence entities to destroy, filled during the group loop and emptied
        /// at the start of each cleanup.
        /// </summary>
        private readonly List<ClientEntity> _cachedEntities = new  List<ClientEntity>();

        private readonly IGroup<ClientEntity> _startedAbilities;

        public CameraInfluenceSystem(Contexts contexts)
        {
            _contexts = contexts;

            _startedAbilities = _contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.Ability,
                ClientMatcher.CharacterSlotNumber,
                ClientMatcher.Parent,
                ClientMatcher.OwnerId,
                ClientMatcher.ActivatedInThisFrame));

            _cameraInfluences = _contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.CameraInfluence,
                ClientMatcher.Parent));
        }

        public void Execute()
        {
            TryCreateInfluencesOnEnterAbility();
            DeactivateInfluencesAbilityStopped();
        }

        private void TryCreateInfluencesOnEnterAbility()
        {
            // An ability is skipped when its parent character is missing (logged as an error),
            // dead, or has no activation component.
            foreach (var clientAbility in _startedAbilities)
            {
                var parent = _contexts.client.GetEntityWithEntityIdentity(clientAbility.parent.Value);
                if (parent == null)
                {
                    Log.Write(LogLevel.Error, $"{this}. Not found parent character for ability");
                    continue;
                }

                if (parent.hasDead || parent.hasActivationLogicCameraInfluenceForAbility == false)
                    continue;

                var activationLogic = parent.activationLogicCameraInfluenceForAbility.ActivationLogic;
                // With SelfEffect set, only abilities owned by the local player trigger. Without
                // it, any owner's ability on this character does.
                if (activationLogic.SelfEffect && clientAbility.ownerId.Value != _contexts.client.localPlayer.Id)
                    continue;

                // Only the configured slot triggers, for example AbilitySlot 2 ignores an ability
                // in slot 1.
                if (activationLogic.AbilitySlot != clientAbility.characterSlotNumber.value)
                    continue;

                // The matching server ability is found through the client ability's entity
                // identity.
                var serverAbility = _contexts.server.GetEntityWithEntityIdentity(clientAbility.entityIdentity.value);
                activationLogic.Enter(_contexts, serverAbility, clientAbility);
            }
        }

        private void DeactivateInfluencesAbilityStopped()
        {
            _cachedEntities.Clear();
            foreach (var clientInfluence in _cameraInfluences)
            {
                // The influence's parent is a server ability entity, and that entity's own parent
                // identifies the client character.
                CcgEntityId parentId = clientInfluence.parent.Value;
                ServerEntity parent = _contexts.server.GetEntityWithEntityIdentity(parentId);
                if (parent == null || parent.hasParent == false)
                {
                    _contexts.client.camera.Camera.RemoveInfluence(clientInfluence.cameraInfluence.Id);
                    _cachedEntities.Add(clientInfluence);
                    continue;
                }

                var parentClient = _contexts.client.GetEntityWithEntityIdentity(parent.parent.Value);
                // A pending destroy with a delay above zero keeps the influence. Only a delay of
                // zero or less removes it.
                if (parentClient == null || parentClient.hasDead || (parentClient.hasDestroy && parentClient.destroy.delay <= 0f))
                {
                    _contexts.client.camera.Camera.RemoveInfluence(clientInfluence.cameraInfluence.Id);
                    _cachedEntities.Add(clientInfluence);
                    continue;
                }

                // Only influences flagged as end-ability watchers stop when their ability becomes
                // inactive.
                if (clientInfluence.isEndAbilityWatcher && parent.isActive == false)
                {
                    _contexts.client.camera.Camera.RemoveInfluence(clientInfluence.cameraInfluence.Id);
                    _cachedEntities.Add(clientInfluence);
                    continue;
                }

                // The comparison is strict, so with Time 2 a lifeTime of 2.1 removes the influence
                // and 2.0 keeps it.
                if (clientInfluence.hasCameraInfluenceLifeTime && clientInfluence.lifeTime.value > clientInfluence.cameraInfluenceLifeTime.Time)
                {
                    _contexts.client.camera.Camera.RemoveInfluence(clientInfluence.cameraInfluence.Id);
                    _cachedEntities.Add(clientInfluence);
                }
            }

            // Entities are destroyed only after the loop, so the group being iterated does not
            // change mid-loop.
            foreach (var client in _cachedEntities)
                client.Destroy();
        }
    }
}
