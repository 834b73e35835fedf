/*
 * Gives the Entitas server entity typed accessors for a run of server components, each kept in a
 * fixed slot whose index comes from ServerComponentsLookup. Every component that carries data
 * follows the same pattern. A getter and a has-check read the slot. Add fills a new or pooled
 * component and inserts it, Replace does the same but swaps out any current instance, and Remove
 * clears the slot. The Shoot component carries no data and is exposed as a boolean flag instead.
 * All writes go through the base Entity methods, so groups, matchers and reactive systems watching
 * these slots see each change.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;

public sealed partial class ServerEntity : Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Fills a component, then hands it to ReplaceComponent. That call adds the component when the
    // slot is empty and otherwise swaps it in for the current one, so unlike an Add it is legal
    // whether or not the entity already holds this component.
    public void ReplaceSelfEnergyShieldFactionPerkTriggerDescription(float newEnergyShieldBarrier) {
        var index = ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription;
        // CreateComponent may return a pooled instance that still holds the value from its last
        // use, which is why the field is set before the component is attached.
        var component = (SelfEnergyShieldFactionPerkTriggerDescriptionComponent)CreateComponent(index, typeof(SelfEnergyShieldFactionPerkTriggerDescriptionComponent));
        component.energyShieldBarrier = newEnergyShieldBarrier;
        ReplaceComponent(index, component);
    }

    // Entitas throws here if the entity does not hold the component, so check first when presence
    // is not certain; the removed instance is pushed back to the slot's pool for later
    // CreateComponent calls.
    public void RemoveSelfEnergyShieldFactionPerkTriggerDescription() {
        RemoveComponent(ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription);
    }

    // Casts whatever sits in the SelfEnergyShieldRef slot; Entitas GetComponent throws when the
    // slot is empty, so read hasSelfEnergyShieldRef first unless presence is guaranteed.
    public SelfEnergyShieldRefComponent selfEnergyShieldRef { get { return (SelfEnergyShieldRefComponent)GetComponent(ServerComponentsLookup.SelfEnergyShieldRef); } }
    public bool hasSelfEnergyShieldRef { get { return HasComponent(ServerComponentsLookup.SelfEnergyShieldRef); } }

    // AddComponent throws if the entity already has a SelfEnergyShieldRef, so a second Add on the
    // same entity fails; use ReplaceSelfEnergyShieldRef to overwrite an existing one.
    public void AddSelfEnergyShieldRef(UintField newId) {
        var index = ServerComponentsLookup.SelfEnergyShieldRef;
        var component = (SelfEnergyShieldRefComponent)CreateComponent(index, typeof(SelfEnergyShieldRefComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    // Same steps as AddSelfEnergyShieldRef but ends in ReplaceComponent, so it succeeds with or
    // without an existing reference and raises a replace event instead of an add event when one is
    // present.
    public void ReplaceSelfEnergyShieldRef(UintField newId) {
        var index = ServerComponentsLookup.SelfEnergyShieldRef;
        var component = (SelfEnergyShieldRefComponent)CreateComponent(index, typeof(SelfEnergyShieldRefComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    // Throws if no SelfEnergyShieldRef is attached; the detached component returns to its pool.
    public void RemoveSelfEnergyShieldRef() {
        RemoveComponent(ServerComponentsLookup.SelfEnergyShieldRef);
    }

    // Returns the component wrapping a raw settings byte list; throws through GetComponent when
    // the slot is empty.
    public ShieldAbilitySettingsComponent shieldAbilitySettings { get { return (ShieldAbilitySettingsComponent)GetComponent(ServerComponentsLookup.ShieldAbilitySettings); } }
    public bool hasShieldAbilitySettings { get { return HasComponent(ServerComponentsLookup.ShieldAbilitySettings); } }

    // The list reference is stored as given, not copied, so later edits the caller makes to that
    // same list show up inside the component without any replace event being raised.
    public void AddShieldAbilitySettings(List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.ShieldAbilitySettings;
        var component = (ShieldAbilitySettingsComponent)CreateComponent(index, typeof(ShieldAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        AddComponent(index, component);
    }

    // Passing the same list instance again still goes through ReplaceComponent with a separate
    // component object, so watchers are notified even though the bytes themselves are shared.
    public void ReplaceShieldAbilitySettings(List<byte> newSettingsBuffer) {
        var index = ServerComponentsLookup.ShieldAbilitySettings;
        var component = (ShieldAbilitySettingsComponent)CreateComponent(index, typeof(ShieldAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        ReplaceComponent(index, component);
    }

    // Throws if the settings component is absent.
    public void RemoveShieldAbilitySettings() {
        RemoveComponent(ServerComponentsLookup.ShieldAbilitySettings);
    }

    // Reads the Shield component, whose only field is a FloatField speedFactor; throws if the slot
    // is empty.
    public ShieldComponent shield { get { return (ShieldComponent)GetComponent(ServerComponentsLookup.Shield); } }
    public bool hasShield { get { return HasComponent(ServerComponentsLookup.Shield); } }

    // Fails with an exception if a Shield is already attached; Replace is the call that tolerates
    // an existing one.
    public void AddShield(FloatField newSpeedFactor) {
        var index = ServerComponentsLookup.Shield;
        var component = (ShieldComponent)CreateComponent(index, typeof(ShieldComponent));
        component.speedFactor = newSpeedFactor;
        AddComponent(index, component);
    }

    // Works whether or not a Shield is present, overwriting speedFactor by swapping in a whole new
    // component.
    public void ReplaceShield(FloatField newSpeedFactor) {
        var index = ServerComponentsLookup.Shield;
        var component = (ShieldComponent)CreateComponent(index, typeof(ShieldComponent));
        component.speedFactor = newSpeedFactor;
        ReplaceComponent(index, component);
    }

    public void RemoveShield() {
        RemoveComponent(ServerComponentsLookup.Shield);
    }

    // Shoot has no fields, so its presence alone carries the meaning, and this property maps true
    // and false onto adding and removing it.
    public bool isShoot {
        get { return HasComponent(ServerComponentsLookup.Shoot); }
        set {
            // Comparing with the current state turns repeated assignments into no-ops: setting
            // true twice adds once instead of hitting the duplicate-add exception, and setting
            // false on an entity without Shoot skips a RemoveComponent that would throw.
            if (value != isShoot) {
                var index = ServerComponentsLookup.Shoot;
                if (value) {
                    // Reuses a pooled instance when one exists; because the component holds no
                    // state, a reused one behaves the same as any other.
                    var componentPool = GetComponentPool(index);
                    // With an empty pool it falls back to the shootComponent instance instead of
                    // allocating, so turning the flag on never creates a new object here.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : shootComponent;

                    AddComponent(index, component);
                } else {
                    // Reached only when the flag is currently set, so the removal cannot fail for
                    // a missing component.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Reads the ShootFrame component holding a uint value; throws when absent.
    public ShootFrameComponent shootFrame { get { return (ShootFrameComponent)GetComponent(ServerComponentsLookup.ShootFrame); } }
    public bool hasShootFrame { get { return HasComponent(ServerComponentsLookup.ShootFrame); } }

    // The frame is unsigned, so a negative int cannot be passed without an explicit cast; Add
    // throws if a ShootFrame already exists.
    public void AddShootFrame(uint newValue) {
        var index = ServerComponentsLookup.ShootFrame;
        var component = (ShootFrameComponent)CreateComponent(index, typeof(ShootFrameComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Overwrites the stored frame with or without an existing component, raising a replace event
    // when one was present.
    public void ReplaceShootFrame(uint newValue) {
        var index = ServerComponentsLookup.ShootFrame;
        var component = (ShootFrameComponent)CreateComponent(index, typeof(ShootFrameComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveShootFrame() {
        RemoveComponent(ServerComponentsLookup.ShootFrame);
    }

    // The component type here is ShooterBeholderLastSeenFrame itself, cast directly from the slot;
    // reading an empty slot throws.
    public ShooterBeholderLastSeenFrame shooterBeholderLastSeenFrame { get { return (ShooterBeholderLastSeenFrame)GetComponent(ServerComponentsLookup.ShooterBeholderLastSeenFrame); } }
    public bool hasShooterBeholderLastSeenFrame { get { return HasComponent(ServerComponentsLookup.ShooterBeholderLastSeenFrame); } }

    // Adds the uint value as a new component and throws if one is already attached.
    public void AddShooterBeholderLastSeenFrame(uint newValue) {
        var index = ServerComponentsLookup.ShooterBeholderLastSeenFrame;
        var component = (ShooterBeholderLastSeenFrame)CreateComponent(index, typeof(ShooterBeholderLastSeenFrame));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Use this form to update the value on an entity that may already carry it.
    public void ReplaceShooterBeholderLastSeenFrame(uint newValue) {
        var index = ServerComponentsLookup.ShooterBeholderLastSeenFrame;
        var component = (ShooterBeholderLastSeenFrame)CreateComponent(index, typeof(ShooterBeholderLastSeenFrame));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveShooterBeholderLastSeenFrame() {
        RemoveComponent(ServerComponentsLookup.ShooterBeholderLastSeenFrame);
    }

    // Reads the ShotDelay component holding a plain float; throws if missing.
    public ShotDelayComponent shotDelay { get { return (ShotDelayComponent)GetComponent(ServerComponentsLookup.ShotDelay); } }
    public bool hasShotDelay { get { return HasComponent(ServerComponentsLookup.ShotDelay); } }

    // No range check is made: a negative or zero delay is stored exactly as passed, and Add throws
    // if a ShotDelay already exists.
    public void AddShotDelay(float newValue) {
        var index = ServerComponentsLookup.ShotDelay;
        var component = (ShotDelayComponent)CreateComponent(index, typeof(ShotDelayComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replaces the whole component, so observers receive a replace event even when the new value
    // equals the old one.
    public void ReplaceShotDelay(float newValue) {
        var index = ServerComponentsLookup.ShotDelay;
        var component = (ShotDelayComponent)CreateComponent(index, typeof(ShotDelayComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveShotDelay() {
        RemoveComponent(ServerComponentsLookup.ShotDelay);
    }

    // Reads the ShotsCount component with its uint value; throws if the slot is empty.
    public ShotsCountComponent shotsCount { get { return (ShotsCountComponent)GetComponent(ServerComponentsLookup.ShotsCount); } }
    public bool hasShotsCount { get { return HasComponent(ServerComponentsLookup.ShotsCount); } }

    // Stores the unsigned count as given, so zero is accepted; Add throws when a ShotsCount is
    // already present.
    public void AddShotsCount(uint newValue) {
        var index = ServerComponentsLookup.ShotsCount;
        var component = (ShotsCountComponent)CreateComponent(index, typeof(ShotsCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Overwrites the count by swapping in a new component, which is legal whether or not one
    // exists.
    public void ReplaceShotsCount(uint newValue) {
        var index = ServerComponentsLookup.ShotsCount;
        var component = (ShotsCountComponent)CreateComponent(index, typeof(ShotsCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveShotsCount() {
        RemoveComponent(ServerComponentsLookup.ShotsCount);
    }

    // Reads the SimpleCooldown component that holds two floats, currentTime and fullTime; throws
    // when absent.
    public SimpleCooldownComponent simpleCooldown { get { return (SimpleCooldownComponent)GetComponent(ServerComponentsLookup.SimpleCooldown); } }
    public bool hasSimpleCooldown { get { return HasComponent(ServerComponentsLookup.SimpleCooldown); } }

    // The two values are set independently and nothing relates them, so AddSimpleCooldown(3f, 2f)
    // stores a currentTime of 3 above a fullTime of 2 unchanged.
    public void AddSimpleCooldown(float newCurrentTime, float newFullTime) {
        var index = ServerComponentsLookup.SimpleCooldown;
        var component = (SimpleCooldownComponent)CreateComponent(index, typeof(SimpleCooldownComponent));
        component.currentTime = newCurrentTime;
        component.fullTime = newFullTime;
        AddComponent(index, component);
    }

    // Both fields are written into one component before the swap, so observers never see a pair
    // where only one of the two values has been updated.
    public void ReplaceSimpleCooldown(float newCurrentTime, float newFullTime) {
        var index = ServerComponentsLookup.SimpleCooldown;
        var component = (SimpleCooldownComponent)CreateComponent(index, typeof(SimpleCooldownComponent));
        component.currentTime = newCurrentTime;
        component.fullTime = newFullTime;
        ReplaceComponent(index, component);
    }

    public void RemoveSimpleCooldown() {
        RemoveComponent(ServerComponentsLookup.SimpleCooldown);
    }

    // Reads the SimpleCooldownDescription component with its FloatField cooldownTime; throws if
    // missing.
    public SimpleCooldownDescriptionComponent simpleCooldownDescription { get { return (SimpleCooldownDescriptionComponent)GetComponent(ServerComponentsLookup.SimpleCooldownDescription); } }
    public bool hasSimpleCooldownDescription { get { return HasComponent(ServerComponentsLookup.SimpleCooldownDescription); } }

    // Add throws if a description is already attached; ReplaceSimpleCooldownDescription is the
    // overwrite path.
    public void AddSimpleCooldownDescription(FloatField newCooldownTime) {
        var index = ServerComponentsLookup.SimpleCooldownDescription;
        var component = (SimpleCooldownDescriptionComponent)CreateComponent(index, typeof(SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        AddComponent(index, component);
    }

    public void ReplaceSimpleCooldownDescription(FloatField newCooldownTime) {
        var index = ServerComponentsLookup.SimpleCooldownDescription;
        var component = (SimpleCooldownDescriptionComponent)CreateComponent(index, typeof(SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        ReplaceComponent(index, component);
    }

    public void RemoveSimpleCooldownDescription() {
        RemoveComponent(ServerComponentsLookup.SimpleCooldownDescription);
    }

    // Reads the SpawnDelayRequired component holding a FloatField; throws on an empty slot.
    public SpawnDelayRequiredComponent spawnDelayRequired { get { return (SpawnDelayRequiredComponent)GetComponent(ServerComponentsLookup.SpawnDelayRequired); } }
    public bool hasSpawnDelayRequired { get { return HasComponent(ServerComponentsLookup.SpawnDelayRequired); } }

    // Fails if the component already exists on this entity.
    public void AddSpawnDelayRequired(FloatField newValue) {
        var index = ServerComponentsLookup.SpawnDelayRequired;
        var component = (SpawnDelayRequiredComponent)CreateComponent(index, typeof(SpawnDelayRequiredComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Accepts an entity with or without an existing SpawnDelayRequired and overwrites its value.
    public void ReplaceSpawnDelayRequired(FloatField newValue) {
        var index = ServerComponentsLookup.SpawnDelayRequired;
        var component = (SpawnDelayRequiredComponent)CreateComponent(index, typeof(SpawnDelayRequiredComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveSpawnDelayRequired() {
        RemoveComponent(ServerComponentsLookup.SpawnDelayRequired);
    }

    // Reads the SpawnPoint component holding a uint; throws when absent.
    public SpawnPointComponent spawnPoint { get { return (SpawnPointComponent)GetComponent(ServerComponentsLookup.SpawnPoint); } }
    public bool hasSpawnPoint { get { return HasComponent(ServerComponentsLookup.SpawnPoint); } }

    // Stores the unsigned value as is; a second Add on the same entity throws.
    public void AddSpawnPoint(uint newValue) {
        var index = ServerComponentsLookup.SpawnPoint;
        var component = (SpawnPointComponent)CreateComponent(index, typeof(SpawnPointComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceSpawnPoint(uint newValue) {
        var index = ServerComponentsLookup.SpawnPoint;
        var component = (SpawnPointComponent)CreateComponent(index, typeof(SpawnPointComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveSpawnPoint() {
        RemoveComponent(ServerComponentsLookup.SpawnPoint);
    }

    // Reads the SpawnRequest component with a delay plus position and direction vectors; throws if
    // the slot is empty.
    public SpawnRequestComponent spawnRequest { get { return (SpawnRequestComponent)GetComponent(ServerComponentsLookup.SpawnRequest); } }
    public bool hasSpawnRequest { get { return HasComponent(ServerComponentsLookup.SpawnRequest); } }

    // Vector3 is a struct, so position and direction are copied in and later changes to the
    // caller's variables do not affect the request; the direction is stored without normalizing
    // and the delay without a range check.
    public void AddSpawnRequest(float newDelay, Vector3 newPosition, Vector3 newDirection) {
        var index = ServerComponentsLookup.SpawnRequest;
        var component = (SpawnRequestComponent)CreateComponent(index, typeof(SpawnRequestComponent));
        component.delay = newDelay;
        component.position = newPosition;
        component.direction = newDirection;
        AddComponent(index, component);
    }

    // All three fields are written into one component before the swap, so watchers see the new
    // delay, position and direction together.
    public void ReplaceSpawnRequest(float newDelay, Vector3 newPosition, Vector3 newDirection) {
        var index = ServerComponentsLookup.SpawnRequest;
        var component = (SpawnRequestComponent)CreateComponent(index, typeof(SpawnRequestComponent));
        component.delay = newDelay;
        component.position = newPosition;
        component.direction = newDirection;
        ReplaceComponent(index, component);
    }

    public void RemoveSpawnRequest() {
        RemoveComponent(ServerComponentsLookup.SpawnRequest);
    }

    // Reads the SpawnedCharacter component; its field is named CharacterId with a capital C.
    public SpawnedCharacterComponent spawnedCharacter { get { return (SpawnedCharacterComponent)GetComponent(ServerComponentsLookup.SpawnedCharacter); } }
    public bool hasSpawnedCharacter { get { return HasComponent(ServerComponentsLookup.SpawnedCharacter); } }

    // Stores the CcgEntityId as given and throws if a SpawnedCharacter is already attached.
    public void AddSpawnedCharacter(CcgEntityId newCharacterId) {
        var index = ServerComponentsLookup.SpawnedCharacter;
        var component = (SpawnedCharacterComponent)CreateComponent(index, typeof(SpawnedCharacterComponent));
        component.CharacterId = newCharacterId;
        AddComponent(index, component);
    }

    // Overwrites the character id whether or not the component was present.
    public void ReplaceSpawnedCharacter(CcgEntityId newCharacterId) {
        var index = ServerComponentsLookup.SpawnedCharacter;
        var component = (SpawnedCharacterComponent)CreateComponent(index, typeof(SpawnedCharacterComponent));
        component.CharacterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    public void RemoveSpawnedCharacter() {
        RemoveComponent(ServerComponentsLookup.SpawnedCharacter);
    }

    // Reads the SrvClientPeer component, which holds a network peer interface; throws when absent.
    public SrvClientPeerComponent srvClientPeer { get { return (SrvClientPeerComponent)GetComponent(ServerComponentsLookup.SrvClientPeer); } }
    public bool hasSrvClientPeer { get { return HasComponent(ServerComponentsLookup.SrvClientPeer); } }

    // Only the reference to the peer object is stored, so the component and the caller share one
    // peer, and nothing here rejects a null value.
    public void AddSrvClientPeer(Talvitec.Jas.Shared.Network.INetworkPeer newValue) {
        var index = ServerComponentsLookup.SrvClientPeer;
        var component = (SrvClientPeerComponent)CreateComponent(index, typeof(SrvClientPeerComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replaces the stored peer reference, raising a replace event if a peer was already attached.
    public void ReplaceSrvClientPeer(Talvitec.Jas.Shared.Network.INetworkPeer newValue) {
        var index = ServerComponentsLookup.SrvClientPeer;
        var component = (SrvClientPeerComponent)CreateComponent(index, typeof(SrvClientPeerComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if no SrvClientPeer is attached; the detached component returns to its pool still
    // referencing the old peer until it is next reused and overwritten.
    public void RemoveSrvClientPeer() {
        RemoveComponent(ServerComponentsLookup.SrvClientPeer);
    }

    // Reads the SrvLastReceivedMessageTime component whose field is a TimeSpan named Value; throws
    // if missing.
    public SrvLastReceivedMessageTimeComponent srvLastReceivedMessageTime { get { return (SrvLastReceivedMessageTimeComponent)GetComponent(ServerComponentsLookup.SrvLastReceivedMessageTime); } }
    public bool hasSrvLastReceivedMessageTime { get { return HasComponent(ServerComponentsLookup.SrvLastReceivedMessageTime); } }

    // TimeSpan is a value type, so the time is copied into the component; AddComponent throws if
    // this entity already carries one.
    public void AddSrvLastReceivedMessageTime(TimeSpan newValue) {
        var index = ServerComponentsLookup.SrvLastReceivedMessageTime;
        var component = (SrvLastReceivedMessageTimeComponent)CreateComponent(index, typeof(SrvLastReceivedMessageTimeComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }
}
