/*
 * Gives the client-side ECS entity typed accessors for a run of components, from Destroy through
 * DropItemWallShieldAbilitySettings, each keyed by a fixed index in ClientComponentsLookup. Data
 * components get a has-check plus Add, Replace and Remove methods that take an instance from
 * CreateComponent, fill every field, then attach it under that index. Flag components are exposed
 * as a bool property that attaches or detaches a marker instance. Add expects the slot empty,
 * Replace works either way and Remove expects it filled, so callers pick the method that matches
 * the entity's state or test the has/is member first.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

public sealed partial class ClientEntity :
    Entity,
    IAbilityEntity,
    IActivateByAbilityEntity,
    IActivatedInThisFrameEntity,
    IActivationEntity,
    IActivationRequestEntity,
    IActivationRequestsHistoryEntity,
    IActiveEntity,
    IActorEntity,
    IAiBrainEntity,
    IAiNetworkSyncEntity,
    IAimMultipleTargetsEntity,
    IAimPointEntity,
    IAimTargetEntity,
    IAnimatableObjectEntity,
    IAnimatorStateViewControllerEntity,
    IAutoReplicationAppliedEntity,
    IBigTurretBossEntity,
    IBigTurretBossStateEntity,
    IBlockedMapAreaEntity,
    IBodyRotationEntity,
    IBossActiveEntity,
    IBossTargetingEnabledEntity,
    IBotEntity,
    ICanBeAttackedByAllyEntity,
    ICharacterEntity,
    ICharacterSlotNumberEntity,
    IClientOnlyAbilityEntity,
    IClientRemoteTimeEntity,
    IContestZoneScoreEntity,
    IContestZoneStateEntity,
    ICooldownDescriptionEntity,
    IDamageAbsorberEntity,
    IDamageZoneDescriptionEntity,
    IDamageZoneGeneratorEntity,
    IDamageZoneGroupRefEntity,
    IDamageZoneGroupsMapEntity,
    IDeactivatedInThisFrameEntity,
    IDeadEntity,
    IDestroyEntity,
    IDirectionEntity,
    IDisabledWeaponEntity,
    IDotEffectOnDamageTriggerEntity,
    IDotEffectSettingsEntity,
    IDropItemAbilityActivationParametersEntity,
    IDropItemEntity,
    IDropItemTurretAbilityActivationParametersEntity,
    IDropItemTurretAbilitySettingsEntity,
    IDropItemWallShieldAbilitySettingsEntity,
    IDropTeamEntity,
    IDropTeamMemberEntity,
    IDropTeamSlotEntity,
    IDynamicEnvironmentEntity,
    IDynamicEnvironmentLinkEntity,
    IDynamicEnvironmentObjectTimeEntity,
    IEffectStateEntity,
    IEntityIdentityEntity,
    IGameEntity,
    IGameStateEntity,
    IHankAbilityEntity,
    IHealthEntity,
    IHealthRegenerationActivateBorderEntity,
    IHealthRegenerationEntity,
    IHealthRegenerationPassiveAbilityEntity,
    IHealthRegenerationStartBorderEntity,
    IHitsAccumulatorEntity,
    IInputEntity,
    IInvisibilityAbilityEntity,
    IInvisibleEntity,
    IItemSpawnerEntity,
    ILastKnownServerStateEntity,
    ILastSpawnedCharacterEntity,
    ILeaperAbilityEntity,
    ILifeTimeEntity,
    IMaxHealthEntity,
    IMetaPartOfEntity,
    IMetaSourceLinkEntity,
    IMultipleCooldownEntity,
    IMultipleCooldownDescriptionEntity,
    IOwnerIdEntity,
    IParentEntity,
    IPassiveShieldActivationSettingsEntity,
    IPassiveShieldEntity,
    IPhysicsMoveBehaviourEntity,
    IPhysicsMoveSpeedFactorEntity,
    IPhysicsUnderExternalForcesEntity,
    IPositionEntity,
    IProcessAfterEntity,
    IProcessAfterDelayEntity,
    IProcessBeforeEntity,
    IProcessBeforeDelayEntity,
    IProcessEntity,
    IProcessDelayEntity,
    IPuskarAbilityEntity,
    IRelatedToAbilityEntity,
    IReloadsCountEntity,
    IReplicationEntity,
    IReplicationIdEntity,
    IReplicationManagerEntity,
    ISelfEnergyShieldEntity,
    ISelfEnergyShieldRefEntity,
    IShieldAbilitySettingsEntity,
    IShieldEntity,
    IShootEntity,
    IShootFrameEntity,
    IShotDelayEntity,
    IShotsCountEntity,
    ISimpleCooldownEntity,
    ISimpleCooldownDescriptionEntity,
    ISpawnedCharacterEntity,
    ISubAbilityEntity,
    ISwarmAbilityBlockedEntity,
    ISwarmAbilityEntity,
    ISwarmShootDelayEntity,
    ISystemTimeEntity,
    ITargetedByBossEntity,
    ITeamEntity,
    ITickTimeEntity,
    ITicksEntity,
    ITimeEntity,
    IToggleCooldownEntity,
    IToggleCooldownDescriptionEntity,
    IToggleCooldownStateEntity,
    ITowerRotationEntity,
    ITransportModeAbilityEntity,
    ITurretEntity,
    ITurretSpawnerEntity,
    IUltraShieldAbilityEntity,
    IUseHealthRegenerationActivateBorderEntity,
    IVelocityEntity,
    IViewDirectionEntity,
    IWeaponBurstSizeEntity,
    IWeaponClipEntity,
    IWeaponClipReloadingEntity,
    IWeaponEntity,
    IWeaponMetaDefinitionsEntity,
    IWeaponMultipleTargetsEntity,
    IWeaponShootingTimePointsEntity,
    IWeaponTimeoutEntity,
    IZoneBeholderEntity {

    // Sets the destroy delay whether or not a Destroy component is already attached; if one is, it
    // is swapped out and the old instance goes back to the component pool for this index.
    public void ReplaceDestroy(float newDelay) {
        var index = ClientComponentsLookup.Destroy;
        // CreateComponent pops a pooled instance when the pool for this index has one, otherwise
        // builds a new one, so the instance may still hold an earlier delay until the next line
        // overwrites it.
        var component = (DestroyComponent) CreateComponent(index, typeof(DestroyComponent));
        component.delay = newDelay;
        // The entity and anything watching it only see the new component from this call on, which
        // is why delay is written first; listeners receive the fully filled value, never a
        // half-set one.
        ReplaceComponent(index, component);
    }

    // Expects a Destroy component to be present; Entitas rejects removing an empty slot, so test
    // presence first when unsure. The removed instance is pushed to the pool for reuse by a later
    // CreateComponent.
    public void RemoveDestroy() {
        RemoveComponent(ClientComponentsLookup.Destroy);
    }

    // Direction
    public DirectionComponent direction { get { return (DirectionComponent) GetComponent(ClientComponentsLookup.Direction); } }

    // Test this before reading direction, since that getter only casts what GetComponent returns
    // for the index and does not check presence itself.
    public bool hasDirection { get { return HasComponent(ClientComponentsLookup.Direction); } }

    // Use only while hasDirection is false: AddComponent rejects an index that is already filled.
    // When a Direction may already be present, ReplaceDirection is the call that works in both
    // states.
    public void AddDirection(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Direction;
        var component = (DirectionComponent) CreateComponent(index, typeof(DirectionComponent));
        // Vector3 is a value type, so the component keeps its own copy and later changes to the
        // caller's variable do not reach it.
        component.value = newValue;
        AddComponent(index, component);
    }

    // Adds or swaps the Direction component in one call; when one is present the entity raises a
    // replaced notification instead of an added one, and the old instance returns to the pool.
    public void ReplaceDirection(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Direction;
        var component = (DirectionComponent) CreateComponent(index, typeof(DirectionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Fails if no Direction is attached; pair it with hasDirection when the state is not known.
    public void RemoveDirection() {
        RemoveComponent(ClientComponentsLookup.Direction);
    }

    // Disable
    public bool isDisable {
        // Only presence is read, so the flag's value is simply whether any component occupies the
        // Disable index.
        get { return HasComponent(ClientComponentsLookup.Disable); }
        set {
            // Comparing with the current state turns repeated sets into no-ops; without it,
            // setting true twice would call AddComponent on a filled index and setting false on a
            // bare entity would call RemoveComponent on an empty one, both of which Entitas
            // rejects.
            if (value != isDisable) {
                var index = ClientComponentsLookup.Disable;
                if (value) {
                    // A pooled instance is reused when one exists; otherwise the disableComponent
                    // member is attached, so switching the flag on does not create a new object
                    // here.
                    var component = GetComponentPool(index).Count > 0
                        ? GetComponentPool(index).Pop()
                        : disableComponent;

                    // Attaching raises the added notification that groups and reactive systems
                    // keyed on Disable respond to.
                    AddComponent(index, component);
                }
                else {
                    // Removal pushes the instance into this index's pool, where the next true
                    // assignment pops it again.
                    RemoveComponent(index);
                }
            }
        }
    }

    // DisableRemoveViewWithParent
    public bool isDisableRemoveViewWithParent {
        // Same presence test as isDisable, against the DisableRemoveViewWithParent index.
        get { return HasComponent(ClientComponentsLookup.DisableRemoveViewWithParent); }
        set {
            // The state check keeps a repeated true or false from reaching AddComponent or
            // RemoveComponent on a slot that is already in that state.
            if (value != isDisableRemoveViewWithParent) {
                var index = ClientComponentsLookup.DisableRemoveViewWithParent;
                if (value) {
                    // Falls back to the disableRemoveViewWithParentComponent member when the pool
                    // for this index is empty.
                    var component = GetComponentPool(index).Count > 0
                        ? GetComponentPool(index).Pop()
                        : disableRemoveViewWithParentComponent;

                    // Added only when the flag actually changes from false to true, so listeners
                    // see one added event per switch-on.
                    AddComponent(index, component);
                }
                else {
                    // Detaching returns the instance to the pool for the next switch-on.
                    RemoveComponent(index);
                }
            }
        }
    }

    // DisabledWeapon
    public bool isDisabledWeapon {
        // True exactly when a component is attached at the DisabledWeapon index.
        get { return HasComponent(ClientComponentsLookup.DisabledWeapon); }
        set {
            // Guard against redundant toggles; without it a second true would try to add the same
            // component index twice.
            if (value != isDisabledWeapon) {
                var index = ClientComponentsLookup.DisabledWeapon;
                if (value) {
                    // Pooled instance first, else the disabledWeaponComponent member.
                    var component = GetComponentPool(index).Count > 0
                        ? GetComponentPool(index).Pop()
                        : disabledWeaponComponent;

                    // Fires only on a real false-to-true change.
                    AddComponent(index, component);
                }
                else {
                    // Fires only on a real true-to-false change; the instance is pooled for reuse.
                    RemoveComponent(index);
                }
            }
        }
    }

    // DistanceLifecycle
    public DistanceLifecycleComponent distanceLifecycle { get { return (DistanceLifecycleComponent) GetComponent(ClientComponentsLookup.DistanceLifecycle); } }

    // Check before reading distanceLifecycle, whose getter does not test presence.
    public bool hasDistanceLifecycle { get { return HasComponent(ClientComponentsLookup.DistanceLifecycle); } }

    // Both fields are set before attaching, so a recycled instance cannot keep the TrackedValue or
    // MaxValue of its last owner. For example AddDistanceLifecycle(0f, 30f) attaches TrackedValue
    // 0 and MaxValue 30; nothing here compares or clamps the two.
    public void AddDistanceLifecycle(float newTrackedValue, float newMaxValue) {
        var index = ClientComponentsLookup.DistanceLifecycle;
        var component = (DistanceLifecycleComponent) CreateComponent(index, typeof(DistanceLifecycleComponent));
        component.TrackedValue = newTrackedValue;
        component.MaxValue = newMaxValue;
        AddComponent(index, component);
    }

    // Works whether or not a DistanceLifecycle is attached; to move TrackedValue from 10 to 12
    // against MaxValue 30, pass both values again, since every call replaces the whole component.
    public void ReplaceDistanceLifecycle(float newTrackedValue, float newMaxValue) {
        var index = ClientComponentsLookup.DistanceLifecycle;
        var component = (DistanceLifecycleComponent) CreateComponent(index, typeof(DistanceLifecycleComponent));
        component.TrackedValue = newTrackedValue;
        component.MaxValue = newMaxValue;
        ReplaceComponent(index, component);
    }

    // Fails when the entity has no DistanceLifecycle; the instance is pooled afterwards.
    public void RemoveDistanceLifecycle() {
        RemoveComponent(ClientComponentsLookup.DistanceLifecycle);
    }

    // DotEffectOnDamageTrigger
    public DotEffectOnDamageTriggerComponent dotEffectOnDamageTrigger { get { return (DotEffectOnDamageTriggerComponent) GetComponent(ClientComponentsLookup.DotEffectOnDamageTrigger); } }

    // Presence test for the trigger, needed before reading dotEffectOnDamageTrigger.
    public bool hasDotEffectOnDamageTrigger { get { return HasComponent(ClientComponentsLookup.DotEffectOnDamageTrigger); } }

    // Source id and mask are stored exactly as passed; nothing here checks them against
    // DotEffectOnDamageTriggerDescription or DotEffectSettings on the same entity.
    public void AddDotEffectOnDamageTrigger(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var index = ClientComponentsLookup.DotEffectOnDamageTrigger;
        var component = (DotEffectOnDamageTriggerComponent) CreateComponent(index, typeof(DotEffectOnDamageTriggerComponent));
        component.damageSourceId = newDamageSourceId;
        component.damageMask = newDamageMask;
        AddComponent(index, component);
    }

    // Overwrites both damageSourceId and damageMask together; there is no way through this method
    // to change one and keep the other.
    public void ReplaceDotEffectOnDamageTrigger(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var index = ClientComponentsLookup.DotEffectOnDamageTrigger;
        var component = (DotEffectOnDamageTriggerComponent) CreateComponent(index, typeof(DotEffectOnDamageTriggerComponent));
        component.damageSourceId = newDamageSourceId;
        component.damageMask = newDamageMask;
        ReplaceComponent(index, component);
    }

    // Fails when no trigger is attached.
    public void RemoveDotEffectOnDamageTrigger() {
        RemoveComponent(ClientComponentsLookup.DotEffectOnDamageTrigger);
    }

    // DotEffectOnDamageTriggerDescription
    public DotEffectOnDamageTriggerDescriptionComponent dotEffectOnDamageTriggerDescription { get { return (DotEffectOnDamageTriggerDescriptionComponent) GetComponent(ClientComponentsLookup.DotEffectOnDamageTriggerDescription); } }

    // Presence test for the description component.
    public bool hasDotEffectOnDamageTriggerDescription { get { return HasComponent(ClientComponentsLookup.DotEffectOnDamageTriggerDescription); } }

    // Only the mask is stored; this component has no source id, unlike DotEffectOnDamageTrigger.
    public void AddDotEffectOnDamageTriggerDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var index = ClientComponentsLookup.DotEffectOnDamageTriggerDescription;
        var component = (DotEffectOnDamageTriggerDescriptionComponent) CreateComponent(index, typeof(DotEffectOnDamageTriggerDescriptionComponent));
        component.damageMask = newDamageMask;
        AddComponent(index, component);
    }

    // Adds or swaps the description, raising replaced rather than added when one is already
    // present.
    public void ReplaceDotEffectOnDamageTriggerDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var index = ClientComponentsLookup.DotEffectOnDamageTriggerDescription;
        var component = (DotEffectOnDamageTriggerDescriptionComponent) CreateComponent(index, typeof(DotEffectOnDamageTriggerDescriptionComponent));
        component.damageMask = newDamageMask;
        ReplaceComponent(index, component);
    }

    // Fails when no description is attached.
    public void RemoveDotEffectOnDamageTriggerDescription() {
        RemoveComponent(ClientComponentsLookup.DotEffectOnDamageTriggerDescription);
    }

    // DotEffectSettings
    public DotEffectSettingsComponent dotEffectSettings { get { return (DotEffectSettingsComponent) GetComponent(ClientComponentsLookup.DotEffectSettings); } }

    // Presence test for DotEffectSettings.
    public bool hasDotEffectSettings { get { return HasComponent(ClientComponentsLookup.DotEffectSettings); } }

    // newSettings is assigned to the component as passed, with no validation.
    public void AddDotEffectSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var index = ClientComponentsLookup.DotEffectSettings;
        var component = (DotEffectSettingsComponent) CreateComponent(index, typeof(DotEffectSettingsComponent));
        component.settings = newSettings;
        AddComponent(index, component);
    }

    // Use when settings may already be attached; AddDotEffectSettings would be rejected in that
    // state.
    public void ReplaceDotEffectSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var index = ClientComponentsLookup.DotEffectSettings;
        var component = (DotEffectSettingsComponent) CreateComponent(index, typeof(DotEffectSettingsComponent));
        component.settings = newSettings;
        ReplaceComponent(index, component);
    }

    // Fails when no DotEffectSettings is attached.
    public void RemoveDotEffectSettings() {
        RemoveComponent(ClientComponentsLookup.DotEffectSettings);
    }

    // DropItemAbilityActivationParameters
    public DropItemAbilityActivationParametersComponent dropItemAbilityActivationParameters { get { return (DropItemAbilityActivationParametersComponent) GetComponent(ClientComponentsLookup.DropItemAbilityActivationParameters); } }

    // Presence test for the drop item activation parameters.
    public bool hasDropItemAbilityActivationParameters { get { return HasComponent(ClientComponentsLookup.DropItemAbilityActivationParameters); } }

    // All seven replication field values are written before attaching, so an instance taken from
    // the pool carries none of a previous activation's values. No checks are made on hit points,
    // lifetime, spawn delay or direction.
    public void AddDropItemAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.DropItemAbilityActivationParameters;
        var component = (DropItemAbilityActivationParametersComponent) CreateComponent(index, typeof(DropItemAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        AddComponent(index, component);
    }

    // Replaces the whole parameter set; every one of the seven fields must be supplied again even
    // if only one changes.
    public void ReplaceDropItemAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.DropItemAbilityActivationParameters;
        var component = (DropItemAbilityActivationParametersComponent) CreateComponent(index, typeof(DropItemAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        ReplaceComponent(index, component);
    }

    // Fails when the parameters are not attached; the instance is pooled.
    public void RemoveDropItemAbilityActivationParameters() {
        RemoveComponent(ClientComponentsLookup.DropItemAbilityActivationParameters);
    }

    // DropItem
    public DropItemComponent dropItem { get { return (DropItemComponent) GetComponent(ClientComponentsLookup.DropItem); } }

    // Presence test for DropItem.
    public bool hasDropItem { get { return HasComponent(ClientComponentsLookup.DropItem); } }

    // Stores only the asset name; the position, lifetime and other values live in separate
    // components.
    public void AddDropItem(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName) {
        var index = ClientComponentsLookup.DropItem;
        var component = (DropItemComponent) CreateComponent(index, typeof(DropItemComponent));
        component.assetName = newAssetName;
        AddComponent(index, component);
    }

    // Adds or swaps DropItem with the given asset name.
    public void ReplaceDropItem(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName) {
        var index = ClientComponentsLookup.DropItem;
        var component = (DropItemComponent) CreateComponent(index, typeof(DropItemComponent));
        component.assetName = newAssetName;
        ReplaceComponent(index, component);
    }

    // Fails when no DropItem is attached.
    public void RemoveDropItem() {
        RemoveComponent(ClientComponentsLookup.DropItem);
    }

    // DropItemSpawnPosition
    public DropItemSpawnPositionComponent dropItemSpawnPosition { get { return (DropItemSpawnPositionComponent) GetComponent(ClientComponentsLookup.DropItemSpawnPosition); } }

    // Presence test for the spawn position.
    public bool hasDropItemSpawnPosition { get { return HasComponent(ClientComponentsLookup.DropItemSpawnPosition); } }

    // Position and direction are Vector3 values and are copied in; direction is stored as given,
    // without normalising.
    public void AddDropItemSpawnPosition(UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newDirection) {
        var index = ClientComponentsLookup.DropItemSpawnPosition;
        var component = (DropItemSpawnPositionComponent) CreateComponent(index, typeof(DropItemSpawnPositionComponent));
        component.position = newPosition;
        component.direction = newDirection;
        AddComponent(index, component);
    }

    // Overwrites both vectors at once, whether or not a spawn position is attached.
    public void ReplaceDropItemSpawnPosition(UnityEngine.Vector3 newPosition, UnityEngine.Vector3 newDirection) {
        var index = ClientComponentsLookup.DropItemSpawnPosition;
        var component = (DropItemSpawnPositionComponent) CreateComponent(index, typeof(DropItemSpawnPositionComponent));
        component.position = newPosition;
        component.direction = newDirection;
        ReplaceComponent(index, component);
    }

    // Fails when no spawn position is attached.
    public void RemoveDropItemSpawnPosition() {
        RemoveComponent(ClientComponentsLookup.DropItemSpawnPosition);
    }

    // DropItemTurretAbilityActivationParameters
    public DropItemTurretAbilityActivationParametersComponent dropItemTurretAbilityActivationParameters { get { return (DropItemTurretAbilityActivationParametersComponent) GetComponent(ClientComponentsLookup.DropItemTurretAbilityActivationParameters); } }

    // Presence test for the turret activation parameters.
    public bool hasDropItemTurretAbilityActivationParameters { get { return HasComponent(ClientComponentsLookup.DropItemTurretAbilityActivationParameters); } }

    // Eight fields are written before attaching, including weaponId and weaponDamage; the method
    // does not compare those two lists in any way.
    public void AddDropItemTurretAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings newWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint newWeaponDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.DropItemTurretAbilityActivationParameters;
        var component = (DropItemTurretAbilityActivationParametersComponent) CreateComponent(index, typeof(DropItemTurretAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.weaponId = newWeaponId;
        component.weaponDamage = newWeaponDamage;
        component.spawnDelay = newSpawnDelay;
        AddComponent(index, component);
    }

    // Same field set as the Add overload, but works in either state and raises a replaced
    // notification when swapping.
    public void ReplaceDropItemTurretAbilityActivationParameters(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings newWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint newWeaponDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.DropItemTurretAbilityActivationParameters;
        var component = (DropItemTurretAbilityActivationParametersComponent) CreateComponent(index, typeof(DropItemTurretAbilityActivationParametersComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.position = newPosition;
        component.direction = newDirection;
        component.weaponId = newWeaponId;
        component.weaponDamage = newWeaponDamage;
        component.spawnDelay = newSpawnDelay;
        ReplaceComponent(index, component);
    }

    // Fails when the turret parameters are not attached.
    public void RemoveDropItemTurretAbilityActivationParameters() {
        RemoveComponent(ClientComponentsLookup.DropItemTurretAbilityActivationParameters);
    }

    // DropItemTurretAbilitySettings
    public DropItemTurretAbilitySettingsComponent dropItemTurretAbilitySettings { get { return (DropItemTurretAbilitySettingsComponent) GetComponent(ClientComponentsLookup.DropItemTurretAbilitySettings); } }

    // Presence test for the turret settings buffer.
    public bool hasDropItemTurretAbilitySettings { get { return HasComponent(ClientComponentsLookup.DropItemTurretAbilitySettings); } }

    // newSettingsBuffer is stored by reference, not copied, so later writes to that List<byte>
    // change what the component holds without raising any notification.
    public void AddDropItemTurretAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ClientComponentsLookup.DropItemTurretAbilitySettings;
        var component = (DropItemTurretAbilitySettingsComponent) CreateComponent(index, typeof(DropItemTurretAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        AddComponent(index, component);
    }

    // Passing the list that is already attached still swaps in a new component instance, so a
    // replaced notification fires even though the bytes are shared.
    public void ReplaceDropItemTurretAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ClientComponentsLookup.DropItemTurretAbilitySettings;
        var component = (DropItemTurretAbilitySettingsComponent) CreateComponent(index, typeof(DropItemTurretAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        ReplaceComponent(index, component);
    }

    // Fails when no turret settings are attached.
    public void RemoveDropItemTurretAbilitySettings() {
        RemoveComponent(ClientComponentsLookup.DropItemTurretAbilitySettings);
    }

    // DropItemWallShieldAbilitySettings
    public DropItemWallShieldAbilitySettingsComponent dropItemWallShieldAbilitySettings { get { return (DropItemWallShieldAbilitySettingsComponent) GetComponent(ClientComponentsLookup.DropItemWallShieldAbilitySettings); } }

    // Presence test for the wall shield settings buffer.
    public bool hasDropItemWallShieldAbilitySettings { get { return HasComponent(ClientComponentsLookup.DropItemWallShieldAbilitySettings); } }

    // Use only when no wall shield settings are attached; like the turret variant, the byte list
    // is kept by reference, so the caller's later edits show through.
    public void AddDropItemWallShieldAbilitySettings(System.Collections.Generic.List<byte> newSettingsBuffer) {
        var index = ClientComponentsLookup.DropItemWallShieldAbilitySettings;
        var component = (DropItemWallShieldAbilitySettingsComponent) CreateComponent(index, typeof(DropItemWallShieldAbilitySettingsComponent));
        component.settingsBuffer = newSettingsBuffer;
        AddComponent(index, component);
    }
}
