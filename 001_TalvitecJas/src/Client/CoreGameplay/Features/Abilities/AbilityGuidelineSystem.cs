/*
 * Each frame, turns the local player's ability button into a targeting guideline for the ability
 * in slot 1. On press it shows the character's guideline and ticks it every frame while held. On
 * release it hides the guideline and, if it was visible, sets the Ability flag on the pending
 * player input event so the ability is sent; a cancel hides it without sending. Characters without
 * a guideline send the ability straight away on press. _guideline refers to a shown guideline only
 * while IsActive is true.
 */
using Entitas;

using Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;


namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities
{
    public class AbilityGuidelineSystem : IExecuteSystem
    {
        private const int DefaultAbilitySlotNumber = 1;
        
        private readonly IGroup<InputEntity> _inputs;
        private readonly Contexts _contexts;
        private IAbilityGuideline _guideline;

        private readonly ITimeService _timeService;
        private readonly AbilityGuidelineParent _guidelineParent;

        public bool IsActive { get; private set; }

        public AbilityGuidelineSystem(Contexts contexts, ITimeService timeService, AbilityGuidelineParent guidelineParent)
        {
            _timeService = timeService;
            _contexts = contexts;
            _inputs = contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
            _guidelineParent = guidelineParent;
        }

        public void Execute()
        {
            // With no server entity or no spawned character for the local player, an open
            // guideline is closed as a cancel, so nothing is sent.
            var localPlayerServerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (localPlayerServerEntity == null || !localPlayerServerEntity.hasSpawnedCharacter)
            {
                if (IsActive)
                {
                    Deactivate(true);
                }

                return;
            }

            var restrictedAbilityInputsCount = _contexts.client
                    .GetEntitiesWithBlockAbilityInputOf(localPlayerServerEntity.spawnedCharacter.CharacterId)
                    .Count;
            // While any input block targets the character, input is ignored and an open guideline
            // is neither ticked nor closed; it stays as it was until the block lifts.
            if (restrictedAbilityInputsCount > 0)
            {
                return;
            }
            
            ProcessInput();

            if (IsActive)
            {
                var deltaTime = _timeService.TimeSinceLastFrameSeconds;
                _guideline.Execute(deltaTime);
            }
        }

        private void ProcessInput()
        {
            var input = ReadInput();

            // Down is handled before Up, so a press and a release in the same frame activates and
            // then immediately deactivates, sending the ability if the guideline reported itself
            // visible.
            if (input.IsDown())
            {
                TryActivate();
            }

            if (input.IsUp())
            {
                Deactivate(cancel: false);
            }

            if (input.IsCancel())
            {
                Deactivate(cancel: true);
            }
        }

        private void Deactivate(bool cancel)
        {
            if (!IsActive)
            {
                return;
            }

            IsActive = false;

            // Hide reports whether the guideline was visible; only a visible guideline sends the
            // ability on a non-cancel release.
            _guideline.Hide(out var isVisible);

            if (!cancel && isVisible)
            {
                PropagateInputEvent();
            }

            _guideline = null;
        }

        private void PropagateInputEvent()
        {
            if (_inputs.count <= 0)
            {
                return;
            }
            
            // Marks the ability on the existing single input event entity rather than creating
            // one; with no such entity the request is dropped.
            _inputs.GetSingleEntity().updatePlayerInputEvent.Ability = true;
        }

        private void TryActivate()
        {
            if (IsActive)
            {
                return;
            }

            if (!TryGetMyCharacter(out var characterEntity))
            {
                return;
            }
            
            var abilityEntity = GetAbilityEntity();
            if (abilityEntity == null)
            {
                return;
            }

            _contexts.client.GetEntityWithEntityIdentity(abilityEntity.entityIdentity.value);
            
            
            // No guideline view on the character means the ability fires on press instead of on
            // release.
            if (!characterEntity.hasAbilityGuideline)
            {
                PropagateInputEvent();
                return;
            }
            
            _guideline = characterEntity.abilityGuideline.view;

            // On cooldown the guideline reference is kept but never shown and IsActive stays
            // false, so the later release finds nothing to deactivate and sends nothing.
            if (abilityEntity.IsRestrictedWithCooldown())
            {
                return;
            }
            
            var guidelineEnvironment = new GuidelineEnvironment(_contexts, _guidelineParent.Parent, abilityEntity);

            _guideline.Show(guidelineEnvironment);

            IsActive = true;
        }

        private AbilityInputEvent ReadInput()
        {
            if (_inputs.count <= 0)
            {
                return AbilityInputEvent.None;
            }
            
            return  _inputs.GetSingleEntity().updatePlayerAbilityInputEvent.Ability;
        }
        
        private ServerEntity GetAbilityEntity()
        {
            ServerEntity localPlayerServerEntity = LocalPlayerServerEntity;

            var characterEntity = _contexts.client.GetEntityWithEntityIdentity(localPlayerServerEntity.spawnedCharacter.CharacterId);
            if (characterEntity == null)
            {
                return null;
            }

            foreach (var abilityEntityId in characterEntity.characterAbilityIndex.Abilities)
            {
                var abilityClientEntity = _contexts.client.GetEntityWithEntityIdentity(abilityEntityId);
                var abilityEntity = _contexts.server.GetEntityWithEntityIdentity(abilityEntityId);
                // Picks the server ability entity whose client counterpart sits in
                // DefaultAbilitySlotNumber; abilities in other slots are passed over.
                if (abilityClientEntity.characterSlotNumber.value == DefaultAbilitySlotNumber)
                {
                    return abilityEntity;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the character through the spawned character id on the local player's server
        /// entity, then looks that id up in the client context.
        /// </summary>
        private bool TryGetMyCharacter(out ClientEntity myCharacter)
        {
            myCharacter = null;

            if (!_contexts.client.hasLocalPlayer)
            {
                return false;
            }

            var localPlayerActorId = _contexts.client.localPlayer.Id;

            var localPlayerServerEntity = _contexts.server.GetEntityWithActor(localPlayerActorId);
            if (!localPlayerServerEntity.hasSpawnedCharacter)
            {
                return false;
            }

            var characterIdentity = localPlayerServerEntity.spawnedCharacter.CharacterId;

            myCharacter = _contexts.client.GetEntityWithEntityIdentity(characterIdentity);

            return true;
        }

        private ServerEntity LocalPlayerServerEntity => _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
    }
}
