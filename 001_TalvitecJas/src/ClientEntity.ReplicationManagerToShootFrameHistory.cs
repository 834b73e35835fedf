/*
 * Gives ClientEntity typed Entitas accessors for a run of components, from ReplicationManager
 * through ShootFrameHistory. Each data component gets a getter, a has-check and Add/Replace/Remove
 * methods, and each data-less marker gets a bool property. Every write path gets an instance from
 * CreateComponent, fills each of its fields and passes it to AddComponent or ReplaceComponent.
 * Those calls fire the entity's change events, which groups and reactive systems watch. Each
 * component's slot is the index held in ClientComponentsLookup, so all accessors for one component
 * must use the same index. Add expects the component to be absent and Remove expects it present,
 * while Replace works either way.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Features.ResourceSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Services.ResourcesStorageService;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

	// ReplaceComponent attaches the component when the entity has none and otherwise swaps it in.
	// Either way it raises an event, so systems reacting to ReplicationManager run on the next
	// pass even if LastSyncId did not change.
	public void ReplaceReplicationManager(uint newLastSyncId) {
	    var index = ClientComponentsLookup.ReplicationManager;
	    // In Entitas, CreateComponent reuses a pooled instance for this index when one is free,
	    // and that instance can still hold an earlier LastSyncId. The assignment below is what
	    // makes the stored value correct.
	    var component = (ReplicationManagerComponent)CreateComponent(index, typeof(ReplicationManagerComponent));
	    component.LastSyncId = newLastSyncId;
	    ReplaceComponent(index, component);
	}

	// Entitas throws when the entity does not have this component, so the caller must know it is
	// attached before removing it.
	public void RemoveReplicationManager() {
	    RemoveComponent(ClientComponentsLookup.ReplicationManager);
	}

	// GetComponent throws in Entitas when the component is missing, so check hasResourceHolder
	// before reading manager or holder.
	public ResourceHolderComponent resourceHolder { get { return (ResourceHolderComponent)GetComponent(ClientComponentsLookup.ResourceHolder); } }
	public bool hasResourceHolder { get { return HasComponent(ClientComponentsLookup.ResourceHolder); } }

	// manager is typed object and is stored exactly as passed, with no cast or check. Calling Add
	// while a ResourceHolder is already attached throws, so use ReplaceResourceHolder to overwrite
	// one.
	public void AddResourceHolder(object newManager, IResourceHolder newHolder) {
	    var index = ClientComponentsLookup.ResourceHolder;
	    var component = (ResourceHolderComponent)CreateComponent(index, typeof(ResourceHolderComponent));
	    component.manager = newManager;
	    component.holder = newHolder;
	    AddComponent(index, component);
	}

	// Both fields are always written together. To change only the holder, pass the current manager
	// back in, e.g. ReplaceResourceHolder(resourceHolder.manager, newHolder), or the manager slot
	// gets whatever value the caller supplied.
	public void ReplaceResourceHolder(object newManager, IResourceHolder newHolder) {
	    var index = ClientComponentsLookup.ResourceHolder;
	    var component = (ResourceHolderComponent)CreateComponent(index, typeof(ResourceHolderComponent));
	    component.manager = newManager;
	    component.holder = newHolder;
	    ReplaceComponent(index, component);
	}

	// Removal hands the instance back to the component pool. Later CreateComponent calls may
	// return it with its old manager and holder still set until the next Add or Replace overwrites
	// them.
	public void RemoveResourceHolder() {
	    RemoveComponent(ClientComponentsLookup.ResourceHolder);
	}

	// The marker carries no data, so it is represented only by being present or absent. Reading
	// gives presence, and assigning true or false attaches or detaches it.
	public bool isRestrictOverrideAimPoint {
	    get { return HasComponent(ClientComponentsLookup.RestrictOverrideAimPoint); }
	    set {
	        // Setting the current value again does nothing and raises no event. The check also
	        // keeps AddComponent from throwing on a duplicate and RemoveComponent from throwing
	        // when the marker is absent.
	        if (value != isRestrictOverrideAimPoint) {
	            var index = ClientComponentsLookup.RestrictOverrideAimPoint;
	            if (value) {
	                // A pooled instance is reused when the pool is non-empty; otherwise the
	                // fallback restrictOverrideAimPointComponent instance is attached. Any
	                // instance works here because the component holds no fields.
	                var componentPool = GetComponentPool(index);
	                var component = componentPool.Count > 0
	                        ? componentPool.Pop()
	                        : restrictOverrideAimPointComponent;

	                AddComponent(index, component);
	            } else {
	                // Detaching the marker fires the removal event, so reactive systems can tell
	                // when the restriction is lifted.
	                RemoveComponent(index);
	            }
	        }
	    }
	}

	// GetComponent throws when ReverseMovement is absent, so test hasReverseMovement first.
	public ReverseMovementComponent reverseMovement { get { return (ReverseMovementComponent)GetComponent(ClientComponentsLookup.ReverseMovement); } }
	public bool hasReverseMovement { get { return HasComponent(ClientComponentsLookup.ReverseMovement); } }

	// The angle is stored unchanged; no range check or normalisation happens here. Add throws if
	// ReverseMovement is already present.
	public void AddReverseMovement(float newBodyReverseAngle) {
	    var index = ClientComponentsLookup.ReverseMovement;
	    var component = (ReverseMovementComponent)CreateComponent(index, typeof(ReverseMovementComponent));
	    component.bodyReverseAngle = newBodyReverseAngle;
	    AddComponent(index, component);
	}

	// Works whether or not ReverseMovement is present. A pooled instance may carry an old angle,
	// which the assignment below overwrites.
	public void ReplaceReverseMovement(float newBodyReverseAngle) {
	    var index = ClientComponentsLookup.ReverseMovement;
	    var component = (ReverseMovementComponent)CreateComponent(index, typeof(ReverseMovementComponent));
	    component.bodyReverseAngle = newBodyReverseAngle;
	    ReplaceComponent(index, component);
	}

	// Throws in Entitas if the entity has no ReverseMovement.
	public void RemoveReverseMovement() {
	    RemoveComponent(ClientComponentsLookup.ReverseMovement);
	}

	// Read hasScenario before this getter, since GetComponent throws when the component is
	// missing.
	public ScenarioComponent scenario { get { return (ScenarioComponent)GetComponent(ClientComponentsLookup.Scenario); } }
	public bool hasScenario { get { return HasComponent(ClientComponentsLookup.Scenario); } }

	// All three fields are written from the arguments. executor is kept as the same reference the
	// caller passed, so the component and the caller share that object.
	public void AddScenario(CcgActorId newActorId, IScenarioExecutor newExecutor, bool newIsFinished) {
	    var index = ClientComponentsLookup.Scenario;
	    var component = (ScenarioComponent)CreateComponent(index, typeof(ScenarioComponent));
	    component.actorId = newActorId;
	    component.executor = newExecutor;
	    component.isFinished = newIsFinished;
	    AddComponent(index, component);
	}

	// Marking a scenario finished still takes the actor id and executor. Pass the current values,
	// e.g. ReplaceScenario(scenario.actorId, scenario.executor, true), to change only isFinished.
	public void ReplaceScenario(CcgActorId newActorId, IScenarioExecutor newExecutor, bool newIsFinished) {
	    var index = ClientComponentsLookup.Scenario;
	    var component = (ScenarioComponent)CreateComponent(index, typeof(ScenarioComponent));
	    component.actorId = newActorId;
	    component.executor = newExecutor;
	    component.isFinished = newIsFinished;
	    ReplaceComponent(index, component);
	}

	// Throws in Entitas if no Scenario is attached.
	public void RemoveScenario() {
	    RemoveComponent(ClientComponentsLookup.Scenario);
	}

	// Check hasScheduledAoeScan first, because GetComponent throws when it is absent.
	public ScheduledAoeScanComponent scheduledAoeScan { get { return (ScheduledAoeScanComponent)GetComponent(ClientComponentsLookup.ScheduledAoeScan); } }
	public bool hasScheduledAoeScan { get { return HasComponent(ClientComponentsLookup.ScheduledAoeScan); } }

	// The dictionary is stored by reference and not copied. Entries the caller adds or removes
	// later are seen through rayCasts, and the caller must not reuse the same dictionary for
	// another scan.
	public void AddScheduledAoeScan(Dictionary<CcgEntityId, HitScanHandle[]> newRayCasts, AoeDamageInfo newDamageInfo) {
	    var index = ClientComponentsLookup.ScheduledAoeScan;
	    var component = (ScheduledAoeScanComponent)CreateComponent(index, typeof(ScheduledAoeScanComponent));
	    component.rayCasts = newRayCasts;
	    component.damageInfo = newDamageInfo;
	    AddComponent(index, component);
	}

	// Both the ray-cast map and the damage info are replaced together. Passing the existing
	// rayCasts reference back in keeps the same dictionary while changing only damageInfo.
	public void ReplaceScheduledAoeScan(Dictionary<CcgEntityId, HitScanHandle[]> newRayCasts, AoeDamageInfo newDamageInfo) {
	    var index = ClientComponentsLookup.ScheduledAoeScan;
	    var component = (ScheduledAoeScanComponent)CreateComponent(index, typeof(ScheduledAoeScanComponent));
	    component.rayCasts = newRayCasts;
	    component.damageInfo = newDamageInfo;
	    ReplaceComponent(index, component);
	}

	// Removing the component does not clear the dictionary it held. Any other holder of that
	// reference still sees its contents.
	public void RemoveScheduledAoeScan() {
	    RemoveComponent(ClientComponentsLookup.ScheduledAoeScan);
	}

	// GetComponent throws when ScheduledHitScan is absent, so test hasScheduledHitScan first.
	public ScheduledHitScanComponent scheduledHitScan { get { return (ScheduledHitScanComponent)GetComponent(ClientComponentsLookup.ScheduledHitScan); } }
	public bool hasScheduledHitScan { get { return HasComponent(ClientComponentsLookup.ScheduledHitScan); } }

	// Stores one HitScanHandle. Add throws in Entitas if a ScheduledHitScan is already attached,
	// so a second scan on the same entity needs Replace or a prior Remove.
	public void AddScheduledHitScan(HitScanHandle newHandle) {
	    var index = ClientComponentsLookup.ScheduledHitScan;
	    var component = (ScheduledHitScanComponent)CreateComponent(index, typeof(ScheduledHitScanComponent));
	    component.handle = newHandle;
	    AddComponent(index, component);
	}

	// Overwrites the handle on a possibly pooled instance and attaches it, adding the component if
	// it was missing.
	public void ReplaceScheduledHitScan(HitScanHandle newHandle) {
	    var index = ClientComponentsLookup.ScheduledHitScan;
	    var component = (ScheduledHitScanComponent)CreateComponent(index, typeof(ScheduledHitScanComponent));
	    component.handle = newHandle;
	    ReplaceComponent(index, component);
	}

	// Throws in Entitas if no ScheduledHitScan is attached.
	public void RemoveScheduledHitScan() {
	    RemoveComponent(ClientComponentsLookup.ScheduledHitScan);
	}

	// Data-less marker whose presence is the whole value. The setter below mirrors the other flag
	// properties: it skips unchanged values and otherwise attaches or detaches the marker.
	public bool isSelectSpawnCharacterStateRole {
	    get { return HasComponent(ClientComponentsLookup.SelectSpawnCharacterStateRole); }
	    set {
	        // Skipping an unchanged value avoids the duplicate-add and missing-remove exceptions
	        // and avoids firing a redundant event.
	        if (value != isSelectSpawnCharacterStateRole) {
	            var index = ClientComponentsLookup.SelectSpawnCharacterStateRole;
	            if (value) {
	                // Reuses a pooled marker when one exists, else falls back to
	                // selectSpawnCharacterStateRoleComponent. With no fields, any instance is
	                // equivalent.
	                var componentPool = GetComponentPool(index);
	                var component = componentPool.Count > 0
	                        ? componentPool.Pop()
	                        : selectSpawnCharacterStateRoleComponent;

	                AddComponent(index, component);
	            } else {
	                RemoveComponent(index);
	            }
	        }
	    }
	}

	// Check hasSelfEnergyShield first, since GetComponent throws when it is missing.
	public SelfEnergyShieldComponent selfEnergyShield { get { return (SelfEnergyShieldComponent)GetComponent(ClientComponentsLookup.SelfEnergyShield); } }
	public bool hasSelfEnergyShield { get { return HasComponent(ClientComponentsLookup.SelfEnergyShield); } }

	// The four values are stored in the UintField and FloatField wrappers exactly as passed, with
	// no validation here. Add throws if a SelfEnergyShield is already attached.
	public void AddSelfEnergyShield(UintField newHitPoints, FloatField newDisableOnDamageCooldown, FloatField newRegenerateTickTime, UintField newRegenerateHitPointsPerTick) {
	    var index = ClientComponentsLookup.SelfEnergyShield;
	    var component = (SelfEnergyShieldComponent)CreateComponent(index, typeof(SelfEnergyShieldComponent));
	    component.hitPoints = newHitPoints;
	    component.disableOnDamageCooldown = newDisableOnDamageCooldown;
	    component.regenerateTickTime = newRegenerateTickTime;
	    component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
	    AddComponent(index, component);
	}

	// All four fields are rewritten on every call. To change one, read the others from
	// selfEnergyShield and pass them back unchanged.
	public void ReplaceSelfEnergyShield(UintField newHitPoints, FloatField newDisableOnDamageCooldown, FloatField newRegenerateTickTime, UintField newRegenerateHitPointsPerTick) {
	    var index = ClientComponentsLookup.SelfEnergyShield;
	    var component = (SelfEnergyShieldComponent)CreateComponent(index, typeof(SelfEnergyShieldComponent));
	    component.hitPoints = newHitPoints;
	    component.disableOnDamageCooldown = newDisableOnDamageCooldown;
	    component.regenerateTickTime = newRegenerateTickTime;
	    component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
	    ReplaceComponent(index, component);
	}

	public void RemoveSelfEnergyShield() {
	    RemoveComponent(ClientComponentsLookup.SelfEnergyShield);
	}

	// Test hasSelfEnergyShieldRef before reading, because GetComponent throws when it is absent.
	public SelfEnergyShieldRefComponent selfEnergyShieldRef { get { return (SelfEnergyShieldRefComponent)GetComponent(ClientComponentsLookup.SelfEnergyShieldRef); } }
	public bool hasSelfEnergyShieldRef { get { return HasComponent(ClientComponentsLookup.SelfEnergyShieldRef); } }

	// Stores a UintField id; nothing here checks that the id matches any existing entity.
	public void AddSelfEnergyShieldRef(UintField newId) {
	    var index = ClientComponentsLookup.SelfEnergyShieldRef;
	    var component = (SelfEnergyShieldRefComponent)CreateComponent(index, typeof(SelfEnergyShieldRefComponent));
	    component.id = newId;
	    AddComponent(index, component);
	}

	public void ReplaceSelfEnergyShieldRef(UintField newId) {
	    var index = ClientComponentsLookup.SelfEnergyShieldRef;
	    var component = (SelfEnergyShieldRefComponent)CreateComponent(index, typeof(SelfEnergyShieldRefComponent));
	    component.id = newId;
	    ReplaceComponent(index, component);
	}

	public void RemoveSelfEnergyShieldRef() {
	    RemoveComponent(ClientComponentsLookup.SelfEnergyShieldRef);
	}

	// Check hasSentSpawnRequest first, since GetComponent throws when it is missing.
	public SentSpawnRequestComponent sentSpawnRequest { get { return (SentSpawnRequestComponent)GetComponent(ClientComponentsLookup.SentSpawnRequest); } }
	public bool hasSentSpawnRequest { get { return HasComponent(ClientComponentsLookup.SentSpawnRequest); } }

	// Stores slot, spawn point and timeout unchanged. Add throws if a request component is already
	// attached, so a repeat request needs Replace or a prior Remove.
	public void AddSentSpawnRequest(uint newSlotNumber, uint newSpawnPointNumber, float newTimeout) {
	    var index = ClientComponentsLookup.SentSpawnRequest;
	    var component = (SentSpawnRequestComponent)CreateComponent(index, typeof(SentSpawnRequestComponent));
	    component.slotNumber = newSlotNumber;
	    component.spawnPointNumber = newSpawnPointNumber;
	    component.timeout = newTimeout;
	    AddComponent(index, component);
	}

	// Rewrites all three fields. Passing the same slot and spawn point with a new timeout still
	// fires a replace event.
	public void ReplaceSentSpawnRequest(uint newSlotNumber, uint newSpawnPointNumber, float newTimeout) {
	    var index = ClientComponentsLookup.SentSpawnRequest;
	    var component = (SentSpawnRequestComponent)CreateComponent(index, typeof(SentSpawnRequestComponent));
	    component.slotNumber = newSlotNumber;
	    component.spawnPointNumber = newSpawnPointNumber;
	    component.timeout = newTimeout;
	    ReplaceComponent(index, component);
	}

	// Throws in Entitas if no SentSpawnRequest is attached.
	public void RemoveSentSpawnRequest() {
	    RemoveComponent(ClientComponentsLookup.SentSpawnRequest);
	}

	// Marker flag: true attaches the component and false detaches it. Assigning the current value
	// is a no-op with no event.
	public bool isServerStateReceived {
	    get { return HasComponent(ClientComponentsLookup.ServerStateReceived); }
	    set {
	        if (value != isServerStateReceived) {
	            var index = ClientComponentsLookup.ServerStateReceived;
	            if (value) {
	                // Takes a pooled marker if one is free, otherwise the
	                // serverStateReceivedComponent fallback. The marker has no fields, so either
	                // choice behaves the same.
	                var componentPool = GetComponentPool(index);
	                var component = componentPool.Count > 0
	                        ? componentPool.Pop()
	                        : serverStateReceivedComponent;

	                AddComponent(index, component);
	            } else {
	                RemoveComponent(index);
	            }
	        }
	    }
	}

	// GetComponent throws when ShieldAbilitySettings is absent, so test hasShieldAbilitySettings
	// first.
	public ShieldAbilitySettingsComponent shieldAbilitySettings { get { return (ShieldAbilitySettingsComponent)GetComponent(ClientComponentsLookup.ShieldAbilitySettings); } }
	public bool hasShieldAbilitySettings { get { return HasComponent(ClientComponentsLookup.ShieldAbilitySettings); } }

	// The byte list is stored by reference and not parsed or copied here. Later changes the caller
	// makes to the list show up in settingsBuffer.
	public void AddShieldAbilitySettings(List<byte> newSettingsBuffer) {
	    var index = ClientComponentsLookup.ShieldAbilitySettings;
	    var component = (ShieldAbilitySettingsComponent)CreateComponent(index, typeof(ShieldAbilitySettingsComponent));
	    component.settingsBuffer = newSettingsBuffer;
	    AddComponent(index, component);
	}

	// Replaces the buffer reference on a possibly pooled instance. The old list is not cleared and
	// stays valid for anyone still holding it.
	public void ReplaceShieldAbilitySettings(List<byte> newSettingsBuffer) {
	    var index = ClientComponentsLookup.ShieldAbilitySettings;
	    var component = (ShieldAbilitySettingsComponent)CreateComponent(index, typeof(ShieldAbilitySettingsComponent));
	    component.settingsBuffer = newSettingsBuffer;
	    ReplaceComponent(index, component);
	}

	public void RemoveShieldAbilitySettings() {
	    RemoveComponent(ClientComponentsLookup.ShieldAbilitySettings);
	}

	// Check hasShield first, since GetComponent throws when the component is absent.
	public ShieldComponent shield { get { return (ShieldComponent)GetComponent(ClientComponentsLookup.Shield); } }
	public bool hasShield { get { return HasComponent(ClientComponentsLookup.Shield); } }

	// Stores the speed factor wrapper as passed; no range is enforced here. Add throws if a Shield
	// is already attached.
	public void AddShield(FloatField newSpeedFactor) {
	    var index = ClientComponentsLookup.Shield;
	    var component = (ShieldComponent)CreateComponent(index, typeof(ShieldComponent));
	    component.speedFactor = newSpeedFactor;
	    AddComponent(index, component);
	}

	public void ReplaceShield(FloatField newSpeedFactor) {
	    var index = ClientComponentsLookup.Shield;
	    var component = (ShieldComponent)CreateComponent(index, typeof(ShieldComponent));
	    component.speedFactor = newSpeedFactor;
	    ReplaceComponent(index, component);
	}

	public void RemoveShield() {
	    RemoveComponent(ClientComponentsLookup.Shield);
	}

	// Test hasShootBeholderFrame before reading, since GetComponent throws when it is missing.
	public ShootBeholderFrameComponent shootBeholderFrame { get { return (ShootBeholderFrameComponent)GetComponent(ClientComponentsLookup.ShootBeholderFrame); } }
	public bool hasShootBeholderFrame { get { return HasComponent(ClientComponentsLookup.ShootBeholderFrame); } }

	// Stores the uint frame value as given, with no comparison against the current frame.
	public void AddShootBeholderFrame(uint newValue) {
	    var index = ClientComponentsLookup.ShootBeholderFrame;
	    var component = (ShootBeholderFrameComponent)CreateComponent(index, typeof(ShootBeholderFrameComponent));
	    component.value = newValue;
	    AddComponent(index, component);
	}

	public void ReplaceShootBeholderFrame(uint newValue) {
	    var index = ClientComponentsLookup.ShootBeholderFrame;
	    var component = (ShootBeholderFrameComponent)CreateComponent(index, typeof(ShootBeholderFrameComponent));
	    component.value = newValue;
	    ReplaceComponent(index, component);
	}

	public void RemoveShootBeholderFrame() {
	    RemoveComponent(ClientComponentsLookup.ShootBeholderFrame);
	}

	// Marker flag: true attaches and false detaches. Assigning an unchanged value does nothing.
	public bool isShootBeholderFrameReset {
	    get { return HasComponent(ClientComponentsLookup.ShootBeholderFrameReset); }
	    set {
	        if (value != isShootBeholderFrameReset) {
	            var index = ClientComponentsLookup.ShootBeholderFrameReset;
	            if (value) {
	                var componentPool = GetComponentPool(index);
	                // Reuses a pooled marker if available, else the
	                // shootBeholderFrameResetComponent fallback. Both are interchangeable because
	                // the component has no data.
	                var component = componentPool.Count > 0
	                        ? componentPool.Pop()
	                        : shootBeholderFrameResetComponent;

	                AddComponent(index, component);
	            } else {
	                RemoveComponent(index);
	            }
	        }
	    }
	}

	// Marker flag: presence is the value, and setting it adds or removes the component. Assigning
	// true twice fires only one add event, because the guard skips the second assignment.
	public bool isShoot {
	    get { return HasComponent(ClientComponentsLookup.Shoot); }
	    set {
	        if (value != isShoot) {
	            var index = ClientComponentsLookup.Shoot;
	            if (value) {
	                // A pooled Shoot marker is reused when the pool has one, otherwise the
	                // shootComponent fallback is attached.
	                var componentPool = GetComponentPool(index);
	                var component = componentPool.Count > 0
	                        ? componentPool.Pop()
	                        : shootComponent;

	                AddComponent(index, component);
	            } else {
	                RemoveComponent(index);
	            }
	        }
	    }
	}

	// GetComponent throws when ShootFrame is absent, so check hasShootFrame first.
	public ShootFrameComponent shootFrame { get { return (ShootFrameComponent)GetComponent(ClientComponentsLookup.ShootFrame); } }
	public bool hasShootFrame { get { return HasComponent(ClientComponentsLookup.ShootFrame); } }

	// Stores the frame number unchanged. Add throws in Entitas if ShootFrame is already present,
	// so updating it each shot needs ReplaceShootFrame.
	public void AddShootFrame(uint newValue) {
	    var index = ClientComponentsLookup.ShootFrame;
	    var component = (ShootFrameComponent)CreateComponent(index, typeof(ShootFrameComponent));
	    component.value = newValue;
	    AddComponent(index, component);
	}

	// Overwrites the value on a possibly pooled instance and attaches it, adding the component if
	// it was missing.
	public void ReplaceShootFrame(uint newValue) {
	    var index = ClientComponentsLookup.ShootFrame;
	    var component = (ShootFrameComponent)CreateComponent(index, typeof(ShootFrameComponent));
	    component.value = newValue;
	    ReplaceComponent(index, component);
	}

	public void RemoveShootFrame() {
	    RemoveComponent(ClientComponentsLookup.ShootFrame);
	}

	// Read access to ShootFrameHistory. GetComponent throws when the component is missing, so test
	// hasShootFrameHistory before reading.
	public ShootFrameHistoryComponent shootFrameHistory { get { return (ShootFrameHistoryComponent)GetComponent(ClientComponentsLookup.ShootFrameHistory); } }
	public bool hasShootFrameHistory { get { return HasComponent(ClientComponentsLookup.ShootFrameHistory); } }
}
