/*
 * Client system that turns input into weapon state each frame. Execute runs five steps in a fixed
 * order: refresh per-actor time-out flags from server actors, copy input from local controller
 * entities onto their spawned characters, mask the input categories that blocker entities disable,
 * apply the resulting input to the character's weapons, and drive other players' weapons from
 * interpolated server state. Blocking must see the copied input, and weapons read input only after
 * blocking. A remote weapon fires locally until its shot count reaches the server's count, and its
 * state is copied from the server when it is first seen, stale or lagging.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class ClientInputSystem : IExecuteSystem
    {
        /// <summary>
        /// Last server time value seen for an actor, and whether the latest step between two frames
        /// was large enough to treat its weapon state as stale.
        /// </summary>
        class RemoteActor
        {
            public uint Time;
            public bool Timeout;
        }

        /// <summary>
        /// Seconds a remote weapon may stay at or above the server's shot count before it is
        /// reconciled; it is reduced by the frame delta in seconds.
        /// </summary>
        private const float MaxPredictableTime = 0.25f;

        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _inputLocalGroup;
        private readonly IGroup<ClientEntity> _inputCharacterGroup;
        private readonly IGroup<ClientEntity> _inputActorGroup;
        private readonly IGroup<ServerEntity> _remoteWeapons;
        private readonly IGroup<ServerEntity> _actors;
        private readonly CcgActorId _playerActorId;
        private readonly ITimeService _timeService;
        private readonly int _maxShootFrameDiff;
        private readonly Dictionary<CcgActorId, RemoteActor> _remoteActorTime;
        /// <summary>
        /// Weapon ids already met by the remote path; Add returns true only on first sight, which
        /// forces an immediate sync for that weapon.
        /// </summary>
        private readonly HashSet<CcgEntityId> _clientWeaponAlreadySeen;

        private readonly ClientInterpolationManager _interpolationManager;
        
        public ClientInputSystem(
            Contexts contexts,
            CcgActorId playerActorId,
            ITimeService timeService,
            ClientInterpolationManager interpolationManager,
            int maxShootFrameDiff)
        {
            _contexts = contexts;
            _playerActorId = playerActorId;
            _timeService = timeService;
            _maxShootFrameDiff = maxShootFrameDiff;
            _interpolationManager = interpolationManager;
            // Input entities without an Actor component are treated as characters; those with one
            // are controllers whose input is copied to a character.
            _inputLocalGroup = contexts.client.GetGroup(ClientMatcher
                .AllOf(ClientMatcher.Input)
                .NoneOf(ClientMatcher.Actor));
            _inputCharacterGroup = contexts.client.GetGroup(ClientMatcher
                .AllOf(ClientMatcher.Input, ClientMatcher.EntityIdentity));
            _inputActorGroup = contexts.client.GetGroup(ClientMatcher
                .AllOf(ClientMatcher.Input, ClientMatcher.Actor));
            _actors = contexts.server.GetGroup(ServerMatcher.Actor);
            _remoteWeapons = contexts.server.GetGroup(ServerMatcher.Weapon);
            _remoteActorTime = new Dictionary<CcgActorId, RemoteActor>();
            _clientWeaponAlreadySeen = new HashSet<CcgEntityId>();
        }

        public void Execute()
        {
            UpdateWeaponTimeouts();
            ApplyFromActorToCharacter();
            BlockInput();
            ApplyLocalInput();
            ApplyRemoteInput(_timeService.TimeSinceLastFrameSeconds);
        }

        /// <summary>
        /// An actor seen for the first time starts timed out. After that, Timeout is set when its
        /// time advanced by at least _maxShootFrameDiff since the previous frame, e.g. 100 to 104
        /// with a limit of 3, and cleared again after a smaller step. Actors without a Time
        /// component are not touched.
        /// </summary>
        void UpdateWeaponTimeouts()
        {
            foreach (var actor in _actors)
            {
                if (actor.hasTime)
                {
                    if (!_remoteActorTime.TryGetValue(actor.actor.ActorId, out var oldActor))
                    {
                        _remoteActorTime.Add(actor.actor.ActorId, new RemoteActor
                        {
                            Time = actor.time.value,
                            Timeout = true
                        });
                    }
                    else
                    {
                        var diff = actor.time.value - oldActor.Time;
                        oldActor.Time = actor.time.value;
                        oldActor.Timeout = diff >= _maxShootFrameDiff;
                    } 
                }
            }
        }

        /// <summary>
        /// Any entity registered as a blocker of a category for this character disables that
        /// category. Blocked movement or look zero the matching vector, blocked abilities clear
        /// only Ability1, and blocked weapons clear shoot, reload and the three targeting buttons.
        /// The AI flag is always kept, and characters with no blocker keep their input as it is.
        /// </summary>
        void BlockInput()
        {
            var client = _contexts.client;
            foreach (var character in _inputCharacterGroup)
            {
                var id = character.entityIdentity.value;
                var blockedMovement = client.GetEntitiesWithBlockMovementInputOf(id).Count > 0;
                var blockedLook = client.GetEntitiesWithBlockLookInputOf(id).Count > 0;
                var blockedAbility = client.GetEntitiesWithBlockAbilityInputOf(id).Count > 0;
                var blockedWeapons = client.GetEntitiesWithBlockWeaponInputOf(id).Count > 0;
                var applyBlock = blockedMovement
                                 || blockedLook
                                 || blockedAbility
                                 || blockedWeapons;
                if (!applyBlock)
                {
                    continue;
                }
                    
                var input = character.input;
                var moveDirection = !blockedMovement ? input.MoveDirection : Vector2.zero;
                var viewDirection = !blockedLook ? input.ViewDirection : Vector2.zero;
                var reload = !blockedWeapons && input.ReloadPressed;
                var shoot = !blockedWeapons && input.TriggerPressed;
                var ability1 = !blockedAbility && input.Ability1Pressed;
                var switchTargetLockModePressed = !blockedWeapons && input.SwitchTargetLockModePressed;
                var nextTargetPressed = !blockedWeapons && input.NextTargetPressed;
                var previousTargetPressed = !blockedWeapons && input.PreviousTargetPressed;
                character.ReplaceInput(moveDirection, viewDirection, shoot, reload, switchTargetLockModePressed, nextTargetPressed, previousTargetPressed, ability1, input.ai);
            }
        }

        /// <summary>
        /// Runs only when the local player entity has the controlled-character role. A controller
        /// counts as local if its actor is the player or is owned by the player; its input then
        /// overwrites the spawned character's input in full.
        /// </summary>
        void ApplyFromActorToCharacter()
        {
            if (!_contexts.client.localPlayerEntity.isControlledCharacterStateRole)
            {
                return;
            }
            
            foreach (var controller in _inputActorGroup)
            {
                var serverActor = _contexts.server.GetEntityWithActor(controller.actor.ActorId);
                if (serverActor == null)
                {
                    continue;
                }
                
                var isLocalActor = serverActor.actor.ActorId == _playerActorId
                                   || serverActor.hasOwnerId && serverActor.ownerId.Value == _playerActorId;
                if (!isLocalActor)
                {
                    continue;
                }

                if (!serverActor.hasSpawnedCharacter)
                {
                    continue;
                }

                var character = _contexts.client.GetEntityWithEntityIdentity(
                    serverActor.spawnedCharacter.CharacterId);
                if (character == null)
                {
                    continue;
                }

                // Characters flagged as AI driven keep their own input and are not overwritten by
                // the controller.
                if (character.hasInput && character.input.ai)
                {
                    continue;
                }

                var moveDirection = controller.input.MoveDirection;
                var viewDirection = controller.input.ViewDirection;
                var shoot = controller.input.TriggerPressed;
                var reload = controller.input.ReloadPressed;
                var switchTargetLockModePressed = controller.input.SwitchTargetLockModePressed;
                var nextTargetPressed = controller.input.NextTargetPressed;
                var previousTargetPressed = controller.input.PreviousTargetPressed;
                var ability1 = controller.input.Ability1Pressed;
                var ai = controller.input.ai;
                character.ReplaceInput(moveDirection, viewDirection, shoot, reload, switchTargetLockModePressed, nextTargetPressed, previousTargetPressed, ability1, ai);
            }
        }

        /// <summary>
        /// Dead characters have every action flag forced off. Shoot is applied every frame, true or
        /// false, so releasing the trigger stops fire.
        /// </summary>
        void ApplyLocalInput()
        {
            foreach (var character in _inputLocalGroup)
            {
                var input = character.input;
                var shoot = input.TriggerPressed && !character.hasDead;
                var reload = input.ReloadPressed && !character.hasDead;
                var ability1 = input.Ability1Pressed && !character.hasDead;
                var switchTargetLockModePressed = input.SwitchTargetLockModePressed && !character.hasDead;
                var nextTargetPressed = input.NextTargetPressed && !character.hasDead;
                var previousTargetPressed = input.PreviousTargetPressed && !character.hasDead;
                
                ApplyShootToLocalCharacterWeapon(character, shoot, ability1);
                
                // Reload is ignored on any frame where Ability1 is also pressed.
                if (reload && !ability1)
                {
                    ApplyReloadingToCharacterWeapon(character);
                }

                if (switchTargetLockModePressed)
                {
                    ApplySwitchTargetLockToCharacter(character);
                }

                // If both buttons are held, forward wins because nextTargetPressed is passed as
                // the direction.
                if (nextTargetPressed || previousTargetPressed)
                {
                    RequestNextTargetForCharacter(character, nextTargetPressed);
                }
            }
        }

        static readonly ILog Log = LogManager.CreateLog<ClientInputSystem>();
        
        /// <summary>
        /// Each weapon runs under its own try, so a weapon that throws is logged and the rest still
        /// update.
        /// </summary>
        void ApplyRemoteInput(float timeDelta)
        {
            var localPlayerId = _contexts.client.localPlayer.Id; 
            foreach (var weapon in _remoteWeapons)
            {
                try
                {
                    ApplyWeaponRemoteInput(timeDelta, weapon, localPlayerId);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Error on process remote weapon input");
                }
            }
        }

        void ApplyWeaponRemoteInput(
            float timeDelta,
            ServerEntity serverWeapon,
            CcgActorId localPlayerId)
        {
            var remoteActorId = serverWeapon.ownerId.Value;
            if (remoteActorId == localPlayerId)
            {
                return;
            }

            // A client actor entity is created on demand for the remote owner; if that entity
            // already carries input, its weapon is left to that input and not driven from server
            // counts here.
            var clientActorEntity = _contexts.client.GetEntityWithActor(remoteActorId);
            if (clientActorEntity == null)
            {
                clientActorEntity = _contexts.client.CreateEntity();
                clientActorEntity.AddActor(remoteActorId);
            }

            if (clientActorEntity.hasInput)
            {
                return;
            }

            
            var weaponId = serverWeapon.entityIdentity.value;
            var clientWeaponEntity = _contexts.client.GetEntityWithEntityIdentity(weaponId);
            if (clientWeaponEntity == null)
            {
                return;
            }

            var serverActor = _contexts.server.GetEntityWithActor(remoteActorId);
            // AI actors whose brain belongs to the local player are skipped; for other AI actors,
            // the brain owner's time record decides whether state is stale.
            if (serverActor.hasAiBrain && serverActor.aiBrain.ownerId == _playerActorId)
            {
                return;
            }
            
            var ownerId = serverActor.hasAiBrain
                ? serverActor.aiBrain.ownerId
                : remoteActorId;


            // Add runs first and short-circuits, so a new weapon syncs at once even when its owner
            // has a fresh time record; otherwise a missing or timed-out owner record also forces a
            // sync and stops fire.
            if (
                _clientWeaponAlreadySeen.Add(weaponId)
                || !_remoteActorTime.TryGetValue(ownerId, out var actor)
                || actor.Timeout
            )
            {
                UpdateWeaponStateImmediately(weaponId, clientWeaponEntity);
                clientWeaponEntity.isShoot = false;
                return;
            }
            
            var characterEntity  =
                _contexts.server.GetEntityWithEntityIdentity(serverWeapon.parent.Value);
            if (characterEntity == null || characterEntity.hasDead)
            {
                clientWeaponEntity.isShoot = false;
                return;
            }
            
            // Without an interpolated shot count there is nothing to compare, so a sync is flagged
            // for a later frame and the weapon stops.
            if (!_interpolationManager.TryGet(
                weaponId,
                ClientComponentsLookup.ShotsCount,
                out var remoteShotsCountComponent))
            {
                clientWeaponEntity.isImmediatelyUpdateRequested = true;
                clientWeaponEntity.isShoot = false;
                return;
            }
            
            if (clientWeaponEntity.isImmediatelyUpdateRequested)
            {
                UpdateWeaponStateImmediately(weaponId, clientWeaponEntity);
                clientWeaponEntity.isShoot = false;
                return;
            }

            // End is the target state of the interpolation; a missing reload count is read as 0.
            var shotsCount = ((ShotsCountComponent)remoteShotsCountComponent.End).value;
            uint remoteReloadsCount = _interpolationManager.TryGet(
                    weaponId,
                    ClientComponentsLookup.ReloadsCount,
                    out var remoteReloadsCountComponent)
                ? ((ReloadsCountComponent)remoteReloadsCountComponent.End).value
                : 0;
            var localShotsCount = clientWeaponEntity.hasShotsCount
                ? clientWeaponEntity.shotsCount.value
                : 0;
            var localReloadsCount = clientWeaponEntity.hasReloadsCount
                ? clientWeaponEntity.reloadsCount.value
                : 0;

            // Reached when the local weapon has fired as many shots as the server reports and no
            // burst is active. A grace timer of MaxPredictableTime starts, and the frame it is
            // added returns without changing isShoot. With 0.1 s frames the timer goes 0.25, 0.15,
            // 0.05, -0.05, and on that last frame the weapon is reconciled.
            if (localShotsCount >= shotsCount && !clientWeaponEntity.hasWeaponBurstSize)
            {
                if (!clientWeaponEntity.hasWeaponOutOfSyncTimeout)
                {
                    clientWeaponEntity.AddWeaponOutOfSyncTimeout(MaxPredictableTime);
                    return;
                }

                var weaponTimeout = clientWeaponEntity.weaponOutOfSyncTimeout;
                weaponTimeout.value -= timeDelta;
                if (weaponTimeout.value > 0)
                {
                    return;
                }

                clientWeaponEntity.RemoveWeaponOutOfSyncTimeout();

                // If the server has reloaded more often, a local clip reload starts with one
                // reload iteration as its timeout; if the reload counts agree, state is copied
                // from the server instead. A reload already in progress blocks both.
                if (localReloadsCount < remoteReloadsCount && !clientWeaponEntity.isWeaponClipReloading)
                {
                    var weaponBalance = clientWeaponEntity.weaponBalance;
                    clientWeaponEntity.isWeaponClipReloading = true;
                    clientWeaponEntity.ReplaceWeaponTimeout(weaponBalance.reloadIterationTime);
                }
                
                if (localReloadsCount >= remoteReloadsCount && !clientWeaponEntity.isWeaponClipReloading)
                {
                    UpdateWeaponStateImmediately(weaponId, clientWeaponEntity);
                }

                clientWeaponEntity.isShoot = false;
                return;
            }

            if (clientWeaponEntity.hasWeaponOutOfSyncTimeout)
            {
                clientWeaponEntity.RemoveWeaponOutOfSyncTimeout();
            }

            // Reached when local is behind, e.g. 5 shots against the server's 8: the weapon keeps
            // firing with the server count stored as its maximum.
            clientWeaponEntity.ReplaceWeaponMaxShotsCount(shotsCount);
            clientWeaponEntity.isShoot = true;
        }

        /// <summary>
        /// Copies interpolated end values onto the client weapon; without a shot count it only
        /// flags a retry for a later frame. Shots and reloads are always written, with the reload
        /// count defaulting to 0. Timeout, burst size and shooting time points are removed when the
        /// server state lacks them, while the clip is written only when present. Clip reloading is
        /// on exactly when a non-null state exists, and the request flag is cleared last.
        /// </summary>
        void UpdateWeaponStateImmediately(CcgEntityId weaponId, ClientEntity weaponEntity)
        {
            if (!_interpolationManager.TryGet(
                weaponId, 
                ClientComponentsLookup.ShotsCount,
                out var state))
            {
                weaponEntity.isImmediatelyUpdateRequested = true;
                return;
            }
            
            var shotsCount = ((ShotsCountComponent)state.End).value;
            uint reloadsCount = _interpolationManager.TryGet(
                weaponId, 
                ClientComponentsLookup.ReloadsCount, 
                out var reloadsCountState
            ) ? ((ReloadsCountComponent)reloadsCountState.End).value : 0;
            
            weaponEntity.ReplaceShotsCount(shotsCount);
            weaponEntity.ReplaceReloadsCount(reloadsCount);

            if (_interpolationManager.TryGet(
                weaponId,
                ClientComponentsLookup.WeaponTimeout,
                out var weaponTimeout) 
                && weaponTimeout.End != null)
            {
                weaponEntity.ReplaceWeaponTimeout(((WeaponTimeoutComponent)weaponTimeout.End).value);
            }
            else if (weaponEntity.hasWeaponTimeout)
            {
                weaponEntity.RemoveWeaponTimeout();
            }

            if (_interpolationManager.TryGet(
                weaponId,
                ClientComponentsLookup.WeaponClip,
                out var weaponClip))
            {
                weaponEntity.ReplaceWeaponClip(((WeaponClipComponent)weaponClip.End).rounds);
            }

            if (_interpolationManager.TryGet(
                weaponId,
                ClientComponentsLookup.WeaponBurstSize,
                out var weaponBurstSize)
                && weaponBurstSize.End != null
            )
            {
                var burstSize = (WeaponBurstSizeComponent)weaponBurstSize.End;
                weaponEntity.ReplaceWeaponBurstSize(burstSize.needShoot, burstSize.frame);
            }
            else if (weaponEntity.hasWeaponBurstSize)
            {
                weaponEntity.RemoveWeaponBurstSize();
            }
            
            if (_interpolationManager.TryGet(
                weaponId,
                ClientComponentsLookup.WeaponShootingTimePoints,
                out var weaponShootingTimePoints)
                && weaponShootingTimePoints.End != null
            )
            {
                weaponEntity.ReplaceWeaponShootingTimePoints(
                    ((WeaponShootingTimePointsComponent)weaponShootingTimePoints.End).value);
            }
            else if (weaponEntity.hasWeaponShootingTimePoints)
            {
                weaponEntity.RemoveWeaponShootingTimePoints();
            }

            weaponEntity.isWeaponClipReloading =
                _interpolationManager.TryGet(
                    weaponId,
                    ClientComponentsLookup.WeaponClipReloading,
                    out var weaponClipReloading
                ) && weaponClipReloading.End != null;
                

            weaponEntity.isImmediatelyUpdateRequested = false;
        }
        
        /// <summary>
        /// Decides the new shoot state for each weapon child that is not disabled and has balance
        /// data, while disabled weapons are forced off. A shot press without a character aim target
        /// leaves weapons marked dontShootWithoutTarget unchanged.
        /// </summary>
        void ApplyShootToLocalCharacterWeapon(ClientEntity character, bool isShoot, bool ability1)
        {
            foreach (var childEntity in _contexts.client.GetEntitiesWithParent(character.entityIdentity.value))
            {
                if (!childEntity.hasWeapon)
                {
                    continue;
                }

                if (childEntity.isDisabledWeapon)
                {
                    if (childEntity.isShoot)
                    {
                        childEntity.isShoot = false;
                    }

                    continue;
                }

                if (!childEntity.hasWeaponBalance)
                {
                    continue;
                }

                var weaponBalance = childEntity.weaponBalance;

                if (isShoot && weaponBalance.dontShootWithoutTarget && !character.hasAimTarget)
                {
                    continue;
                }

                var needShootUpdate = false;
                // Weapons not bound to an ability follow the trigger and are touched only when the
                // state changes.
                if (!childEntity.hasActivateByAbility)
                {
                    if (childEntity.isShoot == isShoot)
                    {
                        continue;
                    }

                    needShootUpdate = isShoot;
                }
                else if (childEntity.hasShootRequested)
                {
                    var request = childEntity.shootRequested;
                    childEntity.ReplaceAimTarget(request.id, request.aimZone, 0);
                    
                    childEntity.RemoveShootRequested();
                    needShootUpdate = true;
                }
                else
                {
                    var abilitySlot = childEntity.activateByAbility.abilitySlot;
                    // Only slot 1 follows Ability1; for any other slot needShootUpdate stays
                    // false, and the weapon is set to not shooting below.
                    if (abilitySlot == 1)
                    {
                        if (!ApplyAbilityShoot(childEntity, abilitySlot, ability1))
                        {
                            continue;
                        }
                            
                        needShootUpdate = ability1;
                    }
                }

                // Starting a weapon with a positive pre-shot delay only adds a ShotDelay once;
                // isShoot is not set here.
                if (needShootUpdate && weaponBalance.delayBeforeShot > 0)
                {
                    if (!childEntity.hasShotDelay)
                    {
                        childEntity.AddShotDelay(weaponBalance.delayBeforeShot);
                    }

                    continue;
                }
                
                // Any max shot count stored by the remote path is removed before the local shoot
                // state is applied.
                if (childEntity.hasWeaponMaxShotsCount)
                {
                    childEntity.RemoveWeaponMaxShotsCount();
                }
                childEntity.isShoot = needShootUpdate;
            }
        }

        /// <summary>
        /// Returns false when the state would not change. Releasing is always allowed. Pressing is
        /// allowed unless the server ability entity in the same slot under the same parent is
        /// restricted by its cooldown, and it is also allowed when no such ability is found.
        /// </summary>
        bool ApplyAbilityShoot(
            ClientEntity weapon,
            int abilitySlot,
            bool shoot)
        {
            if (weapon.isShoot == shoot)
            {
                return false;
            }
            
            if (!shoot)
            {
                return true;
            }

            foreach (var server in
                _contexts.server.GetEntitiesWithParent(weapon.parent.Value))
            {
                if (
                    server.hasAbility &&
                    server.hasCharacterSlotNumber &&
                    server.characterSlotNumber.value == abilitySlot)
                {
                    return !server.IsRestrictedWithCooldown();
                }
            }

            return true;
        }

        void ApplyReloadingToCharacterWeapon(ClientEntity character)
        {
            foreach (var childEntity in _contexts.client.GetEntitiesWithParent(character.entityIdentity.value))
            {
                if (childEntity.hasWeapon)
                {
                    WeaponUtils.Reload(childEntity);
                }
            }
        }
        
        void ApplySwitchTargetLockToCharacter(ClientEntity character)
        {
            // Toggling the lock mode also drops any pending next-target request.
            character.isManualTargetLock = !character.isManualTargetLock;
            if (character.hasNextTargetRequest)
            {
                character.RemoveNextTargetRequest();
            }
        }
        
        void RequestNextTargetForCharacter(ClientEntity character, bool isForward)
        {
            character.ReplaceNextTargetRequest(isForward);
        }
    }
}
