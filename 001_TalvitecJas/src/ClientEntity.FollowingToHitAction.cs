/*
 * Adds typed access to ClientEntity for a series of Entitas components: a followed object, a
 * forward vector, free-camera and friendly-fire markers, the game descriptor and its state,
 * gravity, ground checking, the Hank ability and its preparing delay, health, several health
 * regeneration settings and the hit action. Most data components follow one pattern: a getter that
 * casts whatever sits at a ClientComponentsLookup index, a has-check, and Add, Replace and Remove
 * methods. Add and Replace fill an instance obtained from CreateComponent and hand it to the base
 * Entity. Marker components are bool properties that add or remove a data-less instance. Entitas
 * makes call order matter: Add only when the component is absent, Remove only when it is present,
 * and Replace in either case.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Writes the new object into a fresh or pooled FollowingComponent and installs it with
    // ReplaceComponent. That works whether or not the entity already holds one. In Entitas an
    // existing instance is swapped out and returned to the pool, and listeners receive a replace
    // notification instead of an add.
    public void ReplaceFollowing(UnityEngine.GameObject newFollowingObject) {
        // The index is read once and used for both the pool lookup and the replace, so the
        // instance always goes into the slot its type was created for.
        var index = ClientComponentsLookup.Following;
        // CreateComponent may hand back a pooled instance that another entity used before. Every
        // field the caller cares about must therefore be assigned here, because an unassigned
        // field would keep the earlier owner's value.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent));
        component.followingObject = newFollowingObject;
        ReplaceComponent(index, component);
    }

    // Entitas throws when removing a component the entity does not have. The caller must know that
    // a FollowingComponent is present before calling this.
    public void RemoveFollowing() {
        RemoveComponent(ClientComponentsLookup.Following);
    }

    // Casts the component at the Forward index. Entitas throws when GetComponent is called on an
    // empty slot, so check hasForward before reading forward.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent forward { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent)GetComponent(ClientComponentsLookup.Forward); } }
    // Presence test only; it never throws and does not touch the component pool.
    public bool hasForward { get { return HasComponent(ClientComponentsLookup.Forward); } }

    // Entitas throws if a ForwardComponent is already attached. Use ReplaceForward when the entity
    // may hold one. For example, AddForward(Vector3.forward) on a fresh entity stores (0,0,1), and
    // a second AddForward on that entity throws. Vector3 is a struct, so the stored value is a
    // copy and later changes to the caller's variable do not reach it.
    public void AddForward(UnityEngine.Vector3 newForward) {
        var index = ClientComponentsLookup.Forward;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent));
        component.forward = newForward;
        AddComponent(index, component);
    }

    // Builds a new component, even when the entity already has one with the same vector. Each call
    // therefore raises a replace notification, and any reactive system watching Forward runs
    // again.
    public void ReplaceForward(UnityEngine.Vector3 newForward) {
        var index = ClientComponentsLookup.Forward;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent));
        component.forward = newForward;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when no ForwardComponent is attached. Otherwise the removed instance goes
    // back to the pool for later CreateComponent or Pop calls.
    public void RemoveForward() {
        RemoveComponent(ClientComponentsLookup.Forward);
    }

    // Marker with no data: true means the component is attached, false means it is absent. Reading
    // it costs only a presence check.
    public bool isFreeCameraStateRole {
        get { return HasComponent(ClientComponentsLookup.FreeCameraStateRole); }
        set {
            // The inequality guard makes repeated assignments harmless. Setting true while already
            // true would otherwise call AddComponent on an occupied slot, which Entitas rejects.
            // Setting false while already false would call RemoveComponent on an empty slot. For
            // example, two true assignments in a row attach the marker once and raise a single add
            // notification.
            if (value != isFreeCameraStateRole) {
                var index = ClientComponentsLookup.FreeCameraStateRole;
                if (value) {
                    // The pool for this index holds marker instances that earlier removals
                    // returned.
                    var componentPool = GetComponentPool(index);
                    // An instance is reused from the pool when one is available. Otherwise it
                    // falls back to the freeCameraStateRoleComponent field, so neither branch
                    // constructs a new object.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : freeCameraStateRoleComponent;

                    // Reached only when the marker was absent, so this AddComponent cannot meet an
                    // occupied slot.
                    AddComponent(index, component);
                } else {
                    // Reached only when the marker is present. In Entitas the removed instance is
                    // pushed back into the pool that the Pop above draws from.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Same marker scheme as isFreeCameraStateRole, applied to the FriendlyFire index.
    public bool isFriendlyFire {
        get { return HasComponent(ClientComponentsLookup.FriendlyFire); }
        set {
            // Guards against a double add or a removal from an empty slot, either of which Entitas
            // would reject. Assigning the current value does nothing and raises no notification.
            if (value != isFriendlyFire) {
                var index = ClientComponentsLookup.FriendlyFire;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Reuses a pooled marker when one exists and otherwise uses the
                    // friendlyFireComponent field, so enabling the flag never allocates here.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : friendlyFireComponent;

                    AddComponent(index, component);
                } else {
                    // Detaches the marker and lets Entitas return it to the pool for the next true
                    // assignment.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Throws in Entitas if no GameComponent is attached. Test hasGame before reading id, gameMode,
    // map or the two received flags.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent game { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent)GetComponent(ClientComponentsLookup.Game); } }
    public bool hasGame { get { return HasComponent(ClientComponentsLookup.Game); } }

    // All five fields are written onto the instance before AddComponent. Listeners notified by the
    // add therefore see the complete component and never a partly filled one. Entitas throws if a
    // GameComponent is already attached.
    public void AddGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var index = ClientComponentsLookup.Game;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent));
        component.id = newId;
        component.gameMode = newGameMode;
        component.map = newMap;
        component.metaDataReceived = newMetaDataReceived;
        component.initialDataReceived = newInitialDataReceived;
        AddComponent(index, component);
    }

    // Replace builds a whole new component and does not copy anything from the old one. To change
    // a single flag, the caller must pass every other field again. For example, moving
    // initialDataReceived from false to true means calling ReplaceGame(game.id, game.gameMode,
    // game.map, game.metaDataReceived, true). Omitting a value would not keep the old one.
    public void ReplaceGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var index = ClientComponentsLookup.Game;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent));
        component.id = newId;
        component.gameMode = newGameMode;
        component.map = newMap;
        component.metaDataReceived = newMetaDataReceived;
        component.initialDataReceived = newInitialDataReceived;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when the entity has no GameComponent attached.
    public void RemoveGame() {
        RemoveComponent(ClientComponentsLookup.Game);
    }

    // Throws in Entitas if the GameState slot is empty; check hasGameState first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent gameState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent)GetComponent(ClientComponentsLookup.GameState); } }
    public bool hasGameState { get { return HasComponent(ClientComponentsLookup.GameState); } }

    // Stores a single GameStates value. Entitas throws if a GameStateComponent is already
    // attached, so use ReplaceGameState for every change of state after the first.
    public void AddGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = ClientComponentsLookup.GameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    // Raises a replace notification even when newState equals the current state. A system reacting
    // to GameState changes must compare the values itself if it should act only on real
    // transitions.
    public void ReplaceGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = ClientComponentsLookup.GameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    // Throws when no GameStateComponent is present.
    public void RemoveGameState() {
        RemoveComponent(ClientComponentsLookup.GameState);
    }

    // Throws if the Gravity slot is empty. The component exposes its number as Value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent gravity { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent)GetComponent(ClientComponentsLookup.Gravity); } }
    public bool hasGravity { get { return HasComponent(ClientComponentsLookup.Gravity); } }

    // Stores any float as given. No sign or range is checked here, so zero or negative values
    // reach whatever reads Value unchanged.
    public void AddGravity(float newValue) {
        var index = ClientComponentsLookup.Gravity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Replacing with an equal float still creates a new instance and raises a replace
    // notification.
    public void ReplaceGravity(float newValue) {
        var index = ClientComponentsLookup.Gravity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when no GravityComponent is attached.
    public void RemoveGravity() {
        RemoveComponent(ClientComponentsLookup.Gravity);
    }

    // Throws if no GroundCheckerComponent is attached. The returned component holds a behaviour
    // reference and not a result.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent groundChecker { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent)GetComponent(ClientComponentsLookup.GroundChecker); } }
    public bool hasGroundChecker { get { return HasComponent(ClientComponentsLookup.GroundChecker); } }

    // Stores the reference to the behaviour object, not a copy of it. The same
    // IGroundCheckBehaviour instance can end up on several entities, and changes to that object
    // are seen wherever it is attached. A null argument is stored as null.
    public void AddGroundChecker(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.IGroundCheckBehaviour newBehaviour) {
        var index = ClientComponentsLookup.GroundChecker;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent));
        component.behaviour = newBehaviour;
        AddComponent(index, component);
    }

    // Swaps in a different behaviour reference. Any earlier behaviour object is no longer
    // referenced by this component after the replace.
    public void ReplaceGroundChecker(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.IGroundCheckBehaviour newBehaviour) {
        var index = ClientComponentsLookup.GroundChecker;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent));
        component.behaviour = newBehaviour;
        ReplaceComponent(index, component);
    }

    // Throws when no GroundCheckerComponent is present.
    public void RemoveGroundChecker() {
        RemoveComponent(ClientComponentsLookup.GroundChecker);
    }

    // Throws if the Grounded slot is empty. Its presence on its own can serve as a state marker
    // alongside the stored distances and hit.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent grounded { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent)GetComponent(ClientComponentsLookup.Grounded); } }
    public bool hasGrounded { get { return HasComponent(ClientComponentsLookup.Grounded); } }

    // RaycastHit is a struct, so hit is copied into the component. Running later raycasts into the
    // caller's variable does not change what is stored. The two distances are stored exactly as
    // passed, with no check on their order or sign.
    public void AddGrounded(float newCheckDistance, float newStickDistance, UnityEngine.RaycastHit newHit) {
        var index = ClientComponentsLookup.Grounded;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent));
        component.checkDistance = newCheckDistance;
        component.stickDistance = newStickDistance;
        component.hit = newHit;
        AddComponent(index, component);
    }

    // Every call rebuilds all three fields. To refresh only the hit, pass the current
    // checkDistance and stickDistance again, or they will be overwritten.
    public void ReplaceGrounded(float newCheckDistance, float newStickDistance, UnityEngine.RaycastHit newHit) {
        var index = ClientComponentsLookup.Grounded;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent));
        component.checkDistance = newCheckDistance;
        component.stickDistance = newStickDistance;
        component.hit = newHit;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when no GroundedComponent is attached.
    public void RemoveGrounded() {
        RemoveComponent(ClientComponentsLookup.Grounded);
    }

    // Throws if no HankAbilityComponent is attached. Check hasHankAbility before reading any of
    // its six fields.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent hankAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent)GetComponent(ClientComponentsLookup.HankAbility); } }
    public bool hasHankAbility { get { return HasComponent(ClientComponentsLookup.HankAbility); } }

    // Five of the values arrive as FloatField or IntField wrappers and not as raw numbers, and are
    // stored as given. absorberId is a CcgEntityId value and not an entity reference. Entitas
    // throws if the component already exists.
    public void AddHankAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStopTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTemporaryHp, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbsorberId) {
        var index = ClientComponentsLookup.HankAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.stopTime = newStopTime;
        component.temporaryHp = newTemporaryHp;
        component.speedFactor = newSpeedFactor;
        component.absorberId = newAbsorberId;
        AddComponent(index, component);
    }

    // Rebuilds all six fields. A caller changing only cooldown must pass duration, stopTime,
    // temporaryHp, speedFactor and absorberId again, taken from hankAbility, or they are replaced
    // by whatever is passed.
    public void ReplaceHankAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStopTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTemporaryHp, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbsorberId) {
        var index = ClientComponentsLookup.HankAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.stopTime = newStopTime;
        component.temporaryHp = newTemporaryHp;
        component.speedFactor = newSpeedFactor;
        component.absorberId = newAbsorberId;
        ReplaceComponent(index, component);
    }

    // Throws when no HankAbilityComponent is present.
    public void RemoveHankAbility() {
        RemoveComponent(ClientComponentsLookup.HankAbility);
    }

    // Throws if no HankPreparingStateComponent is attached. Presence and the delay value are read
    // separately through hasHankPreparingState and this getter.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent hankPreparingState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent)GetComponent(ClientComponentsLookup.HankPreparingState); } }
    public bool hasHankPreparingState { get { return HasComponent(ClientComponentsLookup.HankPreparingState); } }

    // Stores one float delay. Nothing here prevents zero or negative values, and this code does
    // not count the delay down.
    public void AddHankPreparingState(float newDelay) {
        var index = ClientComponentsLookup.HankPreparingState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent));
        component.delay = newDelay;
        AddComponent(index, component);
    }

    // Replacing writes a new delay value and raises a replace notification, even if the value is
    // unchanged.
    public void ReplaceHankPreparingState(float newDelay) {
        var index = ClientComponentsLookup.HankPreparingState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent));
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when the preparing state is absent.
    public void RemoveHankPreparingState() {
        RemoveComponent(ClientComponentsLookup.HankPreparingState);
    }

    // Throws if no HealthComponent is attached. The value it holds is a uint.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent health { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent)GetComponent(ClientComponentsLookup.Health); } }
    public bool hasHealth { get { return HasComponent(ClientComponentsLookup.Health); } }

    // Health is unsigned, so the stored value ranges from 0 to 4294967295 and can never be
    // negative. Callers working out health after damage must keep the result within that range
    // before passing it. Zero is a valid value.
    public void AddHealth(uint newValue) {
        var index = ClientComponentsLookup.Health;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Every health change goes through a new component instance and raises a replace notification,
    // including a change from 100 to 100.
    public void ReplaceHealth(uint newValue) {
        var index = ClientComponentsLookup.Health;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws when no HealthComponent is present.
    public void RemoveHealth() {
        RemoveComponent(ClientComponentsLookup.Health);
    }

    // Throws if the slot is empty. The component holds a single uint value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent healthRegenerationActivateBorder { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent)GetComponent(ClientComponentsLookup.HealthRegenerationActivateBorder); } }
    public bool hasHealthRegenerationActivateBorder { get { return HasComponent(ClientComponentsLookup.HealthRegenerationActivateBorder); } }

    // Stores one unsigned value. This code does not compare it with health or with the start
    // border.
    public void AddHealthRegenerationActivateBorder(uint newValue) {
        var index = ClientComponentsLookup.HealthRegenerationActivateBorder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Rewrites the single value with a new instance; an equal value still raises a replace
    // notification.
    public void ReplaceHealthRegenerationActivateBorder(uint newValue) {
        var index = ClientComponentsLookup.HealthRegenerationActivateBorder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when the component is absent.
    public void RemoveHealthRegenerationActivateBorder() {
        RemoveComponent(ClientComponentsLookup.HealthRegenerationActivateBorder);
    }

    // Throws if no HealthRegenerationComponent is attached. It holds a health amount and a tick
    // time, both as replication field wrappers.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent healthRegeneration { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent)GetComponent(ClientComponentsLookup.HealthRegeneration); } }
    public bool hasHealthRegeneration { get { return HasComponent(ClientComponentsLookup.HealthRegeneration); } }

    // Stores the UintField and FloatField wrappers exactly as passed. Entitas throws if the
    // component is already attached.
    public void AddHealthRegeneration(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHealth, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTickTime) {
        var index = ClientComponentsLookup.HealthRegeneration;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent));
        component.health = newHealth;
        component.tickTime = newTickTime;
        AddComponent(index, component);
    }

    // Both fields are written again on every call. Changing only tickTime still requires passing
    // the current health wrapper.
    public void ReplaceHealthRegeneration(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHealth, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTickTime) {
        var index = ClientComponentsLookup.HealthRegeneration;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent));
        component.health = newHealth;
        component.tickTime = newTickTime;
        ReplaceComponent(index, component);
    }

    // Throws when no HealthRegenerationComponent is present.
    public void RemoveHealthRegeneration() {
        RemoveComponent(ClientComponentsLookup.HealthRegeneration);
    }

    // Throws if no HealthRegenerationPassiveAbilityComponent is attached. Check
    // hasHealthRegenerationPassiveAbility first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent healthRegenerationPassiveAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)GetComponent(ClientComponentsLookup.HealthRegenerationPassiveAbility); } }
    public bool hasHealthRegenerationPassiveAbility { get { return HasComponent(ClientComponentsLookup.HealthRegenerationPassiveAbility); } }

    // Stores a tick time, a hit-point amount per tick and a segment count, all as replication
    // field wrappers. No relation between the three values is checked here.
    public void AddHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments) {
        var index = ClientComponentsLookup.HealthRegenerationPassiveAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent));
        component.regenerateTickTime = newRegenerateTickTime;
        component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
        component.regenerationSegments = newRegenerationSegments;
        AddComponent(index, component);
    }

    // Replace rebuilds all three fields from the arguments. Any value the caller wants to keep
    // must be passed again.
    public void ReplaceHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments) {
        var index = ClientComponentsLookup.HealthRegenerationPassiveAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent));
        component.regenerateTickTime = newRegenerateTickTime;
        component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
        component.regenerationSegments = newRegenerationSegments;
        ReplaceComponent(index, component);
    }

    // Throws in Entitas when the passive ability component is absent.
    public void RemoveHealthRegenerationPassiveAbility() {
        RemoveComponent(ClientComponentsLookup.HealthRegenerationPassiveAbility);
    }

    // Throws if the slot is empty. Like the activate border, it holds one uint value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent healthRegenerationStartBorder { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)GetComponent(ClientComponentsLookup.HealthRegenerationStartBorder); } }
    public bool hasHealthRegenerationStartBorder { get { return HasComponent(ClientComponentsLookup.HealthRegenerationStartBorder); } }

    // Stores one unsigned value with no check against the activate border or the current health.
    public void AddHealthRegenerationStartBorder(uint newValue) {
        var index = ClientComponentsLookup.HealthRegenerationStartBorder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // A new instance carries the value, and a replace notification fires even when the value is
    // equal.
    public void ReplaceHealthRegenerationStartBorder(uint newValue) {
        var index = ClientComponentsLookup.HealthRegenerationStartBorder;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws when no HealthRegenerationStartBorderComponent is present.
    public void RemoveHealthRegenerationStartBorder() {
        RemoveComponent(ClientComponentsLookup.HealthRegenerationStartBorder);
    }

    // Casts the component at the HitAction index and throws in Entitas if none is attached. Test
    // hasHitAction first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent hitAction { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent)GetComponent(ClientComponentsLookup.HitAction); } }
    // Presence test for the hit action; it never throws.
    public bool hasHitAction { get { return HasComponent(ClientComponentsLookup.HitAction); } }
}
