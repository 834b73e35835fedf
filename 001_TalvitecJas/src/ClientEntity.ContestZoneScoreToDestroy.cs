public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {
    
    // Builds a contest zone score component and attaches it. Entitas AddComponent throws if the
    // entity already has this component, so call ReplaceContestZoneScore when it may already be
    // present. Both dictionaries are taken as given, and nothing here checks them for null.
    public void AddContestZoneScore(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team, int> newScore, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team, int> newPlayerCount) {
        var index = ClientComponentsLookup.ContestZoneScore;
        // CreateComponent reuses an instance from this index's component pool when one is
        // available and otherwise constructs a new one. The instance may hold values from an
        // earlier use, so every field must be assigned before AddComponent.
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent));
        // Only the dictionary reference is stored, not a copy. Later edits to the caller's
        // dictionary show up in the component without any replace notification, so systems that
        // react to replacements will not see them.
        component.score = newScore;
        component.playerCount = newPlayerCount;
        // Adding fires the entity's component-added event, so groups that match on contest zone
        // score pick the entity up here. Both fields must already be set before this call.
        AddComponent(index, component);
    }
    
    // Works whether or not the component is present. Entitas adds it when it is absent. When it is
    // present, Entitas swaps in the new instance, returns the old one to the pool and raises a
    // replace event rather than a remove and add pair.
    public void ReplaceContestZoneScore(System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team, int> newScore, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team, int> newPlayerCount) {
        var index = ClientComponentsLookup.ContestZoneScore;
        // A new or pooled instance is built even on replace, instead of editing the attached one.
        // This keeps the old instance intact until ReplaceComponent hands it back to the pool.
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent));
        component.score = newScore;
        component.playerCount = newPlayerCount;
        // After this call the previous score instance is back in the pool and may be reused by the
        // next CreateComponent. Code that held a reference to the old component must not keep
        // reading it.
        ReplaceComponent(index, component);
    }
    
    // Entitas throws when the entity has no contest zone score, so guard with the matching
    // has-check when presence is uncertain. The removed instance returns to the pool for later
    // reuse.
    public void RemoveContestZoneScore() {
        RemoveComponent(ClientComponentsLookup.ContestZoneScore);
    }
    
    // GetComponent throws in Entitas when the component is absent, so check hasContestZoneState
    // first. The returned object is the live instance on the entity. Writing its fields directly
    // skips replace notifications.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent contestZoneState { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent)GetComponent(ClientComponentsLookup.ContestZoneState)); } }
    
    // Cheap presence test by component index. Use it before reading contestZoneState or calling
    // AddContestZoneState, since both throw on the wrong presence state.
    public bool hasContestZoneState { get { return HasComponent(ClientComponentsLookup.ContestZoneState); } }
    
    // Sets all five values on a pooled or new instance before attaching it. Listeners fired by
    // AddComponent therefore see a fully set state, never a partly filled one. Throws if a contest
    // zone state is already attached.
    public void AddContestZoneState(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        var index = ClientComponentsLookup.ContestZoneState;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent));
        component.eventCount = newEventCount;
        component.stateSwitchTime = newStateSwitchTime;
        component.teamABlockedAreaCount = newTeamABlockedAreaCount;
        component.teamBBlockedAreaCount = newTeamBBlockedAreaCount;
        // State is the one field here whose type is not a replication field wrapper. It comes from
        // an enum nested in the component type and is stored as given.
        component.State = newState;
        AddComponent(index, component);
    }
    
    // Use this instead of mutating contestZoneState in place when other systems must react. Only
    // the replace path raises the component-replaced event that reactive systems and group
    // observers depend on.
    public void ReplaceContestZoneState(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newEventCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newStateSwitchTime, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamABlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newTeamBBlockedAreaCount, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent.ZoneState newState) {
        var index = ClientComponentsLookup.ContestZoneState;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent));
        component.eventCount = newEventCount;
        component.stateSwitchTime = newStateSwitchTime;
        component.teamABlockedAreaCount = newTeamABlockedAreaCount;
        component.teamBBlockedAreaCount = newTeamBBlockedAreaCount;
        component.State = newState;
        // If the entity had no contest zone state, this acts as an add. Callers that only mean to
        // update must check hasContestZoneState first if adding would be wrong.
        ReplaceComponent(index, component);
    }
    
    // Throws when no contest zone state is attached. The instance goes back to the pool, so
    // references obtained earlier through contestZoneState must not be used afterward.
    public void RemoveContestZoneState() {
        RemoveComponent(ClientComponentsLookup.ContestZoneState);
    }
    
    // Flag property: the component carries no data, and having it means true. Reading checks
    // presence by index. Assigning adds or removes the component.
    public bool isControlledCharacterStateRole {
        get { return HasComponent(ClientComponentsLookup.ControlledCharacterStateRole); }
        set {
            // Returns early when the flag already has the requested value. Without this guard,
            // setting true twice would make AddComponent throw on a duplicate, and setting false
            // when the flag is clear would make RemoveComponent throw.
            if (value != isControlledCharacterStateRole) {
                var index = ClientComponentsLookup.ControlledCharacterStateRole;
                if (value) {
                    // Takes a pooled instance when the pool holds any; otherwise it falls back to
                    // the instance in controlledCharacterStateRoleComponent. For example, with two
                    // pooled instances one is popped and one is left. With an empty pool the
                    // fallback instance is attached.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : controlledCharacterStateRoleComponent;
    
                    // The flag has no fields to set, so whichever instance was chosen above can be
                    // attached as is. This raises the component-added event and updates matching
                    // groups.
                    AddComponent(index, component);
                } else {
                    // Removal sends the instance to this index's pool. A later assignment of true
                    // then pops it back instead of using the fallback instance.
                    RemoveComponent(index);
                }
            }
        }
    }
    
    // Throws in Entitas when no cooldown description is attached; guard with
    // hasCooldownDescription. The returned component exposes the description object passed to the
    // add or replace call.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent cooldownDescription { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent)GetComponent(ClientComponentsLookup.CooldownDescription)); } }
    
    public bool hasCooldownDescription { get { return HasComponent(ClientComponentsLookup.CooldownDescription); } }
    
    // Stores the interface reference as given. Nothing here checks for null, so a null description
    // is attached without complaint and only fails when something reads it. Throws if a cooldown
    // description is already present.
    public void AddCooldownDescription(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ICooldownDescription newValue) {
        var index = ClientComponentsLookup.CooldownDescription;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }
    
    // Replaces or adds the description. The previous component instance returns to the pool,
    // though the description object it pointed at is not touched here.
    public void ReplaceCooldownDescription(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ICooldownDescription newValue) {
        var index = ClientComponentsLookup.CooldownDescription;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }
    
    // Throws when no cooldown description is present; the removed instance returns to the pool.
    public void RemoveCooldownDescription() {
        RemoveComponent(ClientComponentsLookup.CooldownDescription);
    }
    
    // Returns the live absorber component and throws when it is absent. Check hasDamageAbsorber
    // first.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent damageAbsorber { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent)GetComponent(ClientComponentsLookup.DamageAbsorber)); } }
    
    public bool hasDamageAbsorber { get { return HasComponent(ClientComponentsLookup.DamageAbsorber); } }
    
    // Records which entity id this absorber defends and its priority, both stored as given.
    // Priority is a plain int with no range check, so zero or negative values reach readers
    // unchanged. Throws if an absorber is already attached.
    public void AddDamageAbsorber(global::Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDefendId, int newPriority) {
        var index = ClientComponentsLookup.DamageAbsorber;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent));
        component.defendId = newDefendId;
        component.priority = newPriority;
        AddComponent(index, component);
    }
    
    // Changing only the priority still needs both arguments. Pass the current defendId from
    // damageAbsorber to keep it, since the new instance starts from whatever the pool left in it
    // until both fields are assigned.
    public void ReplaceDamageAbsorber(global::Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newDefendId, int newPriority) {
        var index = ClientComponentsLookup.DamageAbsorber;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent));
        component.defendId = newDefendId;
        component.priority = newPriority;
        ReplaceComponent(index, component);
    }
    
    // Throws when no absorber is attached.
    public void RemoveDamageAbsorber() {
        RemoveComponent(ClientComponentsLookup.DamageAbsorber);
    }
    
    // Returns the live damage component and throws when none is attached.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent damage { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent)GetComponent(ClientComponentsLookup.Damage)); } }
    
    public bool hasDamage { get { return HasComponent(ClientComponentsLookup.Damage); } }
    
    // Stores the amount with no clamping, so zero and negative values are attached as given.
    // Adding while a damage component exists throws. Use ReplaceDamage to overwrite an amount
    // instead of summing, because nothing here accumulates.
    public void AddDamage(int newAmount) {
        var index = ClientComponentsLookup.Damage;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent));
        component.amount = newAmount;
        AddComponent(index, component);
    }
    
    // Overwrites rather than adds. For example, an entity holding amount 10 that gets
    // ReplaceDamage(5) ends up with amount 5, not 15, and the replace event fires once.
    public void ReplaceDamage(int newAmount) {
        var index = ClientComponentsLookup.Damage;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent));
        component.amount = newAmount;
        ReplaceComponent(index, component);
    }
    
    // Throws when no damage component is attached.
    public void RemoveDamage() {
        RemoveComponent(ClientComponentsLookup.Damage);
    }
    
    // Returns the live zone description and throws when it is absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent damageZoneDescription { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)GetComponent(ClientComponentsLookup.DamageZoneDescription)); } }
    
    public bool hasDamageZoneDescription { get { return HasComponent(ClientComponentsLookup.DamageZoneDescription); } }
    
    // Copies the three replication field values onto the component and attaches it. Throws if a
    // description is already present.
    public void AddDamageZoneDescription(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDamage, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newDamageGroupType, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDamageShields) {
        var index = ClientComponentsLookup.DamageZoneDescription;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        AddComponent(index, component);
    }
    
    // All three fields must be given on replace, because the replacement instance is built fresh
    // or drawn from the pool, not copied from the current one.
    public void ReplaceDamageZoneDescription(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDamage, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newDamageGroupType, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDamageShields) {
        var index = ClientComponentsLookup.DamageZoneDescription;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        ReplaceComponent(index, component);
    }
    
    // Throws when no zone description is attached.
    public void RemoveDamageZoneDescription() {
        RemoveComponent(ClientComponentsLookup.DamageZoneDescription);
    }
    
    // Returns the live generator component and throws when it is absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent damageZoneGenerator { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)GetComponent(ClientComponentsLookup.DamageZoneGenerator)); } }
    
    public bool hasDamageZoneGenerator { get { return HasComponent(ClientComponentsLookup.DamageZoneGenerator); } }
    
    // Sets five generator settings, from asset through lifetime, on one instance before attaching
    // it. Observers therefore never see a generator with only some settings filled. Throws on a
    // duplicate add.
    public void AddDamageZoneGenerator(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var index = ClientComponentsLookup.DamageZoneGenerator;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        AddComponent(index, component);
    }
    
    // The previous generator instance is pooled after the swap, so settings read from it earlier
    // must be taken as values, not kept as a component reference.
    public void ReplaceDamageZoneGenerator(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var index = ClientComponentsLookup.DamageZoneGenerator;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        ReplaceComponent(index, component);
    }
    
    // Throws when no generator is attached.
    public void RemoveDamageZoneGenerator() {
        RemoveComponent(ClientComponentsLookup.DamageZoneGenerator);
    }
    
    // Returns the live group reference and throws when it is absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent damageZoneGroupRef { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)GetComponent(ClientComponentsLookup.DamageZoneGroupRef)); } }
    
    public bool hasDamageZoneGroupRef { get { return HasComponent(ClientComponentsLookup.DamageZoneGroupRef); } }
    
    // Stores the group id value on a new or pooled instance and attaches it. Throws if the entity
    // already has a group reference.
    public void AddDamageZoneGroupRef(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newGroupId) {
        var index = ClientComponentsLookup.DamageZoneGroupRef;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent));
        component.groupId = newGroupId;
        AddComponent(index, component);
    }
    
    // Adds or replaces the reference in one call, raising a replace event when one already
    // existed.
    public void ReplaceDamageZoneGroupRef(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId newGroupId) {
        var index = ClientComponentsLookup.DamageZoneGroupRef;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent));
        component.groupId = newGroupId;
        ReplaceComponent(index, component);
    }
    
    // Throws when no group reference is attached.
    public void RemoveDamageZoneGroupRef() {
        RemoveComponent(ClientComponentsLookup.DamageZoneGroupRef);
    }
    
    // Returns the live map component whose list is shared with whoever built it; throws when
    // absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent damageZoneGroupsMap { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)GetComponent(ClientComponentsLookup.DamageZoneGroupsMap)); } }
    
    public bool hasDamageZoneGroupsMap { get { return HasComponent(ClientComponentsLookup.DamageZoneGroupsMap); } }
    
    // Stores the list reference, not a copy. Later edits to that list change the component
    // silently, and duplicate or empty entries are accepted because nothing here inspects the
    // contents.
    public void AddDamageZoneGroupsMap(System.Collections.Generic.List<(string, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var index = ClientComponentsLookup.DamageZoneGroupsMap;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        AddComponent(index, component);
    }
    
    // Swapping in a different list object through this call is what raises a replace event.
    // Mutating the existing list does not.
    public void ReplaceDamageZoneGroupsMap(System.Collections.Generic.List<(string, global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var index = ClientComponentsLookup.DamageZoneGroupsMap;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        ReplaceComponent(index, component);
    }
    
    // Throws when no groups map is attached.
    public void RemoveDamageZoneGroupsMap() {
        RemoveComponent(ClientComponentsLookup.DamageZoneGroupsMap);
    }
    
    // Returns the live component with its reason and throws when it is absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent deactivatedInThisFrame { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)GetComponent(ClientComponentsLookup.DeactivatedInThisFrame)); } }
    
    public bool hasDeactivatedInThisFrame { get { return HasComponent(ClientComponentsLookup.DeactivatedInThisFrame); } }
    
    // Records the deactivation reason. Throws if this component is already attached, so a second
    // deactivation with the same component still attached must use the replace call.
    public void AddDeactivatedInThisFrame(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var index = ClientComponentsLookup.DeactivatedInThisFrame;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent));
        component.reason = newReason;
        AddComponent(index, component);
    }
    
    // Adds when absent or overwrites the reason when present, so calling it twice never throws.
    public void ReplaceDeactivatedInThisFrame(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationReason newReason) {
        var index = ClientComponentsLookup.DeactivatedInThisFrame;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent));
        component.reason = newReason;
        ReplaceComponent(index, component);
    }
    
    // Throws when the component is not attached.
    public void RemoveDeactivatedInThisFrame() {
        RemoveComponent(ClientComponentsLookup.DeactivatedInThisFrame);
    }
    
    // Returns the live dead component and throws when the entity has none; check hasDead first.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent dead { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)GetComponent(ClientComponentsLookup.Dead)); } }
    
    public bool hasDead { get { return HasComponent(ClientComponentsLookup.Dead); } }
    
    // Stores the optional killer id and the time as given. Throws if a dead component is already
    // attached, so marking the entity dead twice with this call fails.
    public void AddDead(Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.CcgActorId> newKillerId, float newTime) {
        var index = ClientComponentsLookup.Dead;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent));
        component.killerId = newKillerId;
        component.time = newTime;
        AddComponent(index, component);
    }
    
    // Overwrites killer and time on an already dead entity, or adds them if absent, without
    // throwing in either case.
    public void ReplaceDead(Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.CcgActorId> newKillerId, float newTime) {
        var index = ClientComponentsLookup.Dead;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent));
        component.killerId = newKillerId;
        component.time = newTime;
        ReplaceComponent(index, component);
    }
    
    // Throws when the entity has no dead component; the instance returns to the pool.
    public void RemoveDead() {
        RemoveComponent(ClientComponentsLookup.Dead);
    }
    
    // Returns the live explosion component and throws when it is absent.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent deathExplosion { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent)GetComponent(ClientComponentsLookup.DeathExplosion)); } }
    
    public bool hasDeathExplosion { get { return HasComponent(ClientComponentsLookup.DeathExplosion); } }
    
    // Stores the asset name and timer unchecked, so a null or empty name or a negative timer is
    // attached as given. Throws on a duplicate add.
    public void AddDeathExplosion(string newAssetName, float newTimer) {
        var index = ClientComponentsLookup.DeathExplosion;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent));
        component.assetName = newAssetName;
        component.timer = newTimer;
        AddComponent(index, component);
    }
    
    // Adds or overwrites both values; the earlier instance goes back to the pool.
    public void ReplaceDeathExplosion(string newAssetName, float newTimer) {
        var index = ClientComponentsLookup.DeathExplosion;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent));
        component.assetName = newAssetName;
        component.timer = newTimer;
        ReplaceComponent(index, component);
    }
    
    // Throws when no death explosion is attached.
    public void RemoveDeathExplosion() {
        RemoveComponent(ClientComponentsLookup.DeathExplosion);
    }
    
    // Flag property that is true while the component is present. It follows the same pattern as
    // isControlledCharacterStateRole and has its own pool and fallback instance.
    public bool isDeprecateHitPrediction {
        get { return HasComponent(ClientComponentsLookup.DeprecateHitPrediction); }
        set {
            // The early return keeps repeated assignments harmless. For example, setting true on
            // an entity that already has the flag skips AddComponent, which would otherwise throw.
            if (value != isDeprecateHitPrediction) {
                var index = ClientComponentsLookup.DeprecateHitPrediction;
                if (value) {
                    // A pooled instance is preferred. With an empty pool the instance in
                    // deprecateHitPredictionComponent is attached instead.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : deprecateHitPredictionComponent;
    
                    AddComponent(index, component);
                } else {
                    // Clearing the flag pools the instance, and the next true assignment pops it
                    // back.
                    RemoveComponent(index);
                }
            }
        }
    }
    
    // Returns the live destroy component and throws when it is absent; check hasDestroy first.
    public global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent destroy { get { return ((global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)GetComponent(ClientComponentsLookup.Destroy)); } }
    
    public bool hasDestroy { get { return HasComponent(ClientComponentsLookup.Destroy); } }
    
    // Stores the delay unchecked, so zero or negative delays are attached as given. Throws if a
    // destroy component is already present, so scheduling twice with this call fails.
    public void AddDestroy(float newDelay) {
        var index = ClientComponentsLookup.Destroy;
        var component = (global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)CreateComponent(index, typeof(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent));
        component.delay = newDelay;
        AddComponent(index, component);
    }
}
