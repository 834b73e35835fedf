public sealed partial class ServerEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {
    // Reports whether the entity carries the DisableResetCooldownOnDeactivation component. The
    // setter adds or removes that component, so this flag is a bool view of whether the component
    // is present.
    public bool isDisableResetCooldownOnDeactivation {
        get => HasComponent(ServerComponentsLookup.DisableResetCooldownOnDeactivation);
        set {
            // The setter only acts when the new value differs from the current one. Setting true
            // twice never reaches AddComponent a second time, and setting false on an entity
            // without the component never reaches RemoveComponent.
            if (value != isDisableResetCooldownOnDeactivation) {
                var index = ServerComponentsLookup.DisableResetCooldownOnDeactivation;
                if (value) {
                    // Takes a spare instance from this index's component pool if the stack holds
                    // one. Otherwise it falls back to the
                    // disableResetCooldownOnDeactivationComponent field, so this branch never
                    // constructs a new component.
                    var stack = GetComponentPool(index);
                    var component = stack.Count > 0
                                        ? stack.Pop()
                                        : disableResetCooldownOnDeactivationComponent;
                    // Adding goes through the entity's normal AddComponent path. Groups and
                    // listeners that watch this index see the change just as they would for a
                    // component carrying data.
                    AddComponent(index, component);
                }
                else {
                    // Removal runs only when the component is present, because of the guard above.
                    // Removal passes the instance back through Entitas removal instead of dropping
                    // it here, so a later set to true can pop it from the pool.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Same add-or-remove pattern as isDisableResetCooldownOnDeactivation, for the DisabledWeapon
    // component. Reading gives presence; writing true or false attaches or detaches the component.
    public bool isDisabledWeapon {
        get => HasComponent(ServerComponentsLookup.DisabledWeapon);
        set {
            // The inequality check keeps repeated writes of the same value from calling
            // AddComponent or RemoveComponent again. For example, true, true, false issues one add
            // and one remove.
            if (value != isDisabledWeapon) {
                var index = ServerComponentsLookup.DisabledWeapon;
                if (value) {
                    // A pooled DisabledWeapon instance is reused when available. With an empty
                    // pool, the disabledWeaponComponent field supplies the instance instead.
                    var stack = GetComponentPool(index);
                    var component = stack.Count > 0
                                        ? stack.Pop()
                                        : disabledWeaponComponent;
                    AddComponent(index, component);
                }
                else {
                    // Reached only when the flag is being cleared and the component is currently
                    // attached.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Builds a DamageZoneGenerator component from five replication field wrappers: asset, zone
    // height, zone radius, the ground-centre option and life time. It attaches the component in
    // one step. All fields are written before AddComponent, so anything reacting to the add sees
    // the filled values rather than leftovers.
    public void AddDamageZoneGenerator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var componentIndex = ServerComponentsLookup.DamageZoneGenerator;
        // CreateComponent hands back a pooled instance for this index when one exists, or makes
        // one of the given type. A reused instance can still hold earlier values, which is why
        // every field is overwritten below.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        // In Entitas, AddComponent refuses an entity that already has this component index. When
        // the generator may already be present, use ReplaceDamageZoneGenerator instead.
        AddComponent(componentIndex, component);
    }

    // Writes the same five fields as AddDamageZoneGenerator but commits through ReplaceComponent.
    // In Entitas that call adds the component when missing, or swaps it in and returns the old
    // instance to the pool when present.
    public void ReplaceDamageZoneGenerator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var componentIndex = ServerComponentsLookup.DamageZoneGenerator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        // The new instance replaces the old one as a whole. No field of the previous component is
        // carried over, so callers must pass every value, including ones that did not change.
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the generator component. Entitas removal expects the component to be present, so
    // callers normally check presence before calling.
    public void RemoveDamageZoneGenerator() {
        RemoveComponent(ServerComponentsLookup.DamageZoneGenerator);
    }

    // Casts the result of GetComponent for the DamageZoneGroup index. In Entitas, reading a
    // component the entity lacks is an error, so check hasDamageZoneGroup first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent damageZoneGroup { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent)GetComponent(ServerComponentsLookup.DamageZoneGroup); }
    public bool hasDamageZoneGroup { get => HasComponent(ServerComponentsLookup.DamageZoneGroup); }
    // Stores one DamageZoneGroupId on a freshly created or pooled DamageZoneGroup component, then
    // attaches it. The id is set before AddComponent so observers of the add read the right group.
    public void AddDamageZoneGroup(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newId) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroup;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent));
        component.id = newId;
        AddComponent(componentIndex, component);
    }

    // Replaces the group id through ReplaceComponent. This works whether or not the entity already
    // had a DamageZoneGroup component.
    public void ReplaceDamageZoneGroup(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newId) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroup;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent));
        component.id = newId;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches DamageZoneGroup. Any code still reading damageZoneGroup afterwards must first see
    // hasDamageZoneGroup turn false.
    public void RemoveDamageZoneGroup() {
        RemoveComponent(ServerComponentsLookup.DamageZoneGroup);
    }

    // damageZoneGroupRef holds a groupId of the same DamageZoneGroupId type as damageZoneGroup.id.
    // Values from one can therefore be compared with, or copied into, the other without
    // conversion.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent damageZoneGroupRef { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)GetComponent(ServerComponentsLookup.DamageZoneGroupRef); }
    public bool hasDamageZoneGroupRef { get => HasComponent(ServerComponentsLookup.DamageZoneGroupRef); }
    // Sets groupId on a pooled or new DamageZoneGroupRef component and adds it. This fails in
    // Entitas if the entity already holds one.
    public void AddDamageZoneGroupRef(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newGroupId) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroupRef;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent));
        component.groupId = newGroupId;
        AddComponent(componentIndex, component);
    }

    // Swaps in a DamageZoneGroupRef with the given groupId, adding it if absent.
    public void ReplaceDamageZoneGroupRef(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newGroupId) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroupRef;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent));
        component.groupId = newGroupId;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the DamageZoneGroupRef component from this entity.
    public void RemoveDamageZoneGroupRef() {
        RemoveComponent(ServerComponentsLookup.DamageZoneGroupRef);
    }

    // Returns the DamageZoneGroupsMap component. Its zones list pairs a string with a
    // DamageZoneGroupId.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent damageZoneGroupsMap { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)GetComponent(ServerComponentsLookup.DamageZoneGroupsMap); }
    public bool hasDamageZoneGroupsMap { get => HasComponent(ServerComponentsLookup.DamageZoneGroupsMap); }
    // Stores the caller's list reference directly; no copy is made. Later changes to that list
    // show up in the component without any add or replace event, and a null or empty list is
    // accepted as is. Nothing here rejects two entries with the same string, so for ("a", id1) and
    // ("a", id2) both stay in the list.
    public void AddDamageZoneGroupsMap(System.Collections.Generic.List<(string, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroupsMap;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        AddComponent(componentIndex, component);
    }

    // Passing the very list instance already stored still builds a new component and goes through
    // ReplaceComponent. A replace notification fires even though the contents are the same object.
    public void ReplaceDamageZoneGroupsMap(System.Collections.Generic.List<(string, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var componentIndex = ServerComponentsLookup.DamageZoneGroupsMap;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches DamageZoneGroupsMap. The list object itself is left untouched and stays reachable
    // by anyone else holding it.
    public void RemoveDamageZoneGroupsMap() {
        RemoveComponent(ServerComponentsLookup.DamageZoneGroupsMap);
    }

    // deactivatedInThisFrame carries the DeactivationReason recorded for the entity.
    // hasDeactivatedInThisFrame tells whether it is attached.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent deactivatedInThisFrame { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)GetComponent(ServerComponentsLookup.DeactivatedInThisFrame); }
    public bool hasDeactivatedInThisFrame { get => HasComponent(ServerComponentsLookup.DeactivatedInThisFrame); }
    // Creates the DeactivatedInThisFrame component with its reason already set, then adds it. The
    // add fails in Entitas if one is present from an earlier call.
    public void AddDeactivatedInThisFrame(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var componentIndex = ServerComponentsLookup.DeactivatedInThisFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent));
        component.reason = newReason;
        AddComponent(componentIndex, component);
    }

    // Records a new reason whether or not a DeactivatedInThisFrame component was already attached.
    // The previous reason is discarded.
    public void ReplaceDeactivatedInThisFrame(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var componentIndex = ServerComponentsLookup.DeactivatedInThisFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent));
        component.reason = newReason;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches DeactivatedInThisFrame from the entity.
    public void RemoveDeactivatedInThisFrame() {
        RemoveComponent(ServerComponentsLookup.DeactivatedInThisFrame);
    }

    // deactivationInternalRequest uses the same DeactivationReason type as deactivatedInThisFrame,
    // so a reason can be passed from one to the other unchanged.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent deactivationInternalRequest { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent)GetComponent(ServerComponentsLookup.DeactivationInternalRequest); }
    public bool hasDeactivationInternalRequest { get => HasComponent(ServerComponentsLookup.DeactivationInternalRequest); }
    // Fills the reason on a new or pooled DeactivationInternalRequest component before adding it.
    public void AddDeactivationInternalRequest(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var componentIndex = ServerComponentsLookup.DeactivationInternalRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent));
        component.reason = newReason;
        AddComponent(componentIndex, component);
    }

    // Sets the reason through ReplaceComponent, so a second request on the same entity overwrites
    // the first instead of failing.
    public void ReplaceDeactivationInternalRequest(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var componentIndex = ServerComponentsLookup.DeactivationInternalRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent));
        component.reason = newReason;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the DeactivationInternalRequest component.
    public void RemoveDeactivationInternalRequest() {
        RemoveComponent(ServerComponentsLookup.DeactivationInternalRequest);
    }

    // dead exposes killerId and time once the Dead component is attached.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent dead { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)GetComponent(ServerComponentsLookup.Dead); }
    public bool hasDead { get => HasComponent(ServerComponentsLookup.Dead); }
    // killerId is a Maybe of CcgActorId, so a death can be recorded with no killer. time is stored
    // exactly as passed; this method does no clamping or clock lookup.
    public void AddDead(Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.CcgActorId> newKillerId, float newTime) {
        var componentIndex = ServerComponentsLookup.Dead;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent));
        component.killerId = newKillerId;
        component.time = newTime;
        AddComponent(componentIndex, component);
    }

    // Overwrites both killerId and time at once through ReplaceComponent. To change only one, pass
    // the other's current value back in.
    public void ReplaceDead(Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.CcgActorId> newKillerId, float newTime) {
        var componentIndex = ServerComponentsLookup.Dead;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent));
        component.killerId = newKillerId;
        component.time = newTime;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches Dead. The entity's own fields are not touched here.
    public void RemoveDead() {
        RemoveComponent(ServerComponentsLookup.Dead);
    }

    // deaths bundles a uint total with a per-BlueprintId dictionary of uint counts.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent deaths { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent)GetComponent(ServerComponentsLookup.Deaths); }
    public bool hasDeaths { get => HasComponent(ServerComponentsLookup.Deaths); }
    // Stores total and the dictionary reference as given. Nothing here checks that total equals
    // the sum of the dictionary values, and the dictionary is shared with the caller, not copied.
    public void AddDeaths(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var componentIndex = ServerComponentsLookup.Deaths;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        AddComponent(componentIndex, component);
    }

    // Any counting happens in the caller before this call. For example, ReplaceDeaths(deaths.total
    // + 1, deaths.statistics) stores 6 when total was 5 and keeps the same dictionary object. With
    // uint in an unchecked context, 4294967295 + 1 becomes 0.
    public void ReplaceDeaths(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var componentIndex = ServerComponentsLookup.Deaths;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches Deaths. The dictionary object is not cleared.
    public void RemoveDeaths() {
        RemoveComponent(ServerComponentsLookup.Deaths);
    }

    // destroy exposes a single float delay.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent destroy { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)GetComponent(ServerComponentsLookup.Destroy); }
    public bool hasDestroy { get => HasComponent(ServerComponentsLookup.Destroy); }
    // Stores the delay unchanged. This method places no bounds on it, so zero or negative values
    // are kept as passed.
    public void AddDestroy(float newDelay) {
        var componentIndex = ServerComponentsLookup.Destroy;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent));
        component.delay = newDelay;
        AddComponent(componentIndex, component);
    }

    // Replaces the delay whether or not a Destroy component was already present. An existing
    // pending delay is overwritten, not combined.
    public void ReplaceDestroy(float newDelay) {
        var componentIndex = ServerComponentsLookup.Destroy;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent));
        component.delay = newDelay;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the Destroy component.
    public void RemoveDestroy() {
        RemoveComponent(ServerComponentsLookup.Destroy);
    }

    // direction holds a UnityEngine.Vector3 value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent direction { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)GetComponent(ServerComponentsLookup.Direction); }
    public bool hasDirection { get => HasComponent(ServerComponentsLookup.Direction); }
    // Vector3 is a struct, so the component gets its own copy and later changes to the caller's
    // variable do not reach it. The vector is not normalised here; (0, 0, 2) is stored as (0, 0,
    // 2).
    public void AddDirection(UnityEngine.Vector3 newValue) {
        var componentIndex = ServerComponentsLookup.Direction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent));
        component.value = newValue;
        AddComponent(componentIndex, component);
    }

    // Replaces the stored Vector3 through ReplaceComponent, adding the component if missing.
    public void ReplaceDirection(UnityEngine.Vector3 newValue) {
        var componentIndex = ServerComponentsLookup.Direction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent));
        component.value = newValue;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the Direction component.
    public void RemoveDirection() {
        RemoveComponent(ServerComponentsLookup.Direction);
    }

    // dotEffectActivator holds a reference to an IDotEffectActivator implementation.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent dotEffectActivator { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent)GetComponent(ServerComponentsLookup.DotEffectActivator); }
    public bool hasDotEffectActivator { get => HasComponent(ServerComponentsLookup.DotEffectActivator); }
    // Stores the interface reference as passed; a null activator is not rejected here. The same
    // object may be shared by several entities, since no copy is made.
    public void AddDotEffectActivator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.IDotEffectActivator newActivator) {
        var componentIndex = ServerComponentsLookup.DotEffectActivator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent));
        component.activator = newActivator;
        AddComponent(componentIndex, component);
    }

    // Points the component at a different activator instance, or adds one if absent.
    public void ReplaceDotEffectActivator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.IDotEffectActivator newActivator) {
        var componentIndex = ServerComponentsLookup.DotEffectActivator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent));
        component.activator = newActivator;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the activator component. The activator object itself is left alone.
    public void RemoveDotEffectActivator() {
        RemoveComponent(ServerComponentsLookup.DotEffectActivator);
    }

    // dotEffect ties a sourceId and a victimId, both CcgEntityId, to a DotEffectSettings value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent dotEffect { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent)GetComponent(ServerComponentsLookup.DotEffect); }
    public bool hasDotEffect { get => HasComponent(ServerComponentsLookup.DotEffect); }
    // Source, victim and settings are all written before AddComponent, so one attach carries the
    // whole description. Nothing here checks that sourceId and victimId differ.
    public void AddDotEffect(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var componentIndex = ServerComponentsLookup.DotEffect;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent));
        component.sourceId = newSourceId;
        component.victimId = newVictimId;
        component.settings = newSettings;
        AddComponent(componentIndex, component);
    }

    // Replaces all three values together. Changing only the victim still requires passing the
    // current source and settings.
    public void ReplaceDotEffect(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettings newSettings) {
        var componentIndex = ServerComponentsLookup.DotEffect;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent));
        component.sourceId = newSourceId;
        component.victimId = newVictimId;
        component.settings = newSettings;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches the DotEffect component.
    public void RemoveDotEffect() {
        RemoveComponent(ServerComponentsLookup.DotEffect);
    }

    // dotEffectOnDamageTrigger pairs a damageSourceId with a damageMask of type DamageKind.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent dotEffectOnDamageTrigger { get => (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent)GetComponent(ServerComponentsLookup.DotEffectOnDamageTrigger); }
    public bool hasDotEffectOnDamageTrigger { get => HasComponent(ServerComponentsLookup.DotEffectOnDamageTrigger); }
    // Stores the damage source id and mask on a pooled or new component and adds it. The mask is
    // kept exactly as the caller builds it.
    public void AddDotEffectOnDamageTrigger(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var componentIndex = ServerComponentsLookup.DotEffectOnDamageTrigger;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent));
        component.damageSourceId = newDamageSourceId;
        component.damageMask = newDamageMask;
        AddComponent(componentIndex, component);
    }

    // Updates both the source id and the mask through ReplaceComponent. This works whether or not
    // the trigger was already attached.
    public void ReplaceDotEffectOnDamageTrigger(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageMask) {
        var componentIndex = ServerComponentsLookup.DotEffectOnDamageTrigger;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent));
        component.damageSourceId = newDamageSourceId;
        component.damageMask = newDamageMask;
        ReplaceComponent(componentIndex, component);
    }

    // Detaches DotEffectOnDamageTrigger. Entitas removal expects the component to be present, so
    // check hasDotEffectOnDamageTrigger first when unsure.
    public void RemoveDotEffectOnDamageTrigger() {
        RemoveComponent(ServerComponentsLookup.DotEffectOnDamageTrigger);
    }
}
