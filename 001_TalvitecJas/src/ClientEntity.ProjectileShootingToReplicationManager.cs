public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity
{
    // Projectiles

    public void AddProjectileShooting(uint newParentProjectileId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newParentOwnerId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentCharacterId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingTriggerSettings newTrigger, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileAimSettings newAimSettings, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingLimitSettings newShootingLimit) {
        // The index picks this component's slot in the entity's component array and its component
        // pool, so Add, Replace and Remove for the projectile shooting data all go through the
        // same value.
        var index = ClientComponentsLookup.ProjectileShooting;
        // In Entitas, CreateComponent takes an instance from the pool for this index if one is
        // there and only creates a new one when the pool is empty. A reused instance still holds
        // the values of its last owner, so every field below must be assigned before the component
        // is attached.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent));
        // All seven fields are set from the arguments in turn. Leaving one out would let a pooled
        // instance keep an id or settings object from an earlier projectile.
        component.parentProjectileId = newParentProjectileId;
        component.parentOwnerId = newParentOwnerId;
        component.parentCharacterId = newParentCharacterId;
        component.parentWeaponId = newParentWeaponId;
        component.trigger = newTrigger;
        component.aimSettings = newAimSettings;
        component.shootingLimit = newShootingLimit;
        // Entitas AddComponent throws if the entity already has a component at this index or is no
        // longer enabled, so call it only after checking has-state, or use
        // ReplaceProjectileShooting. On success it raises the entity's component-added event,
        // which updates groups and reactive systems.
        AddComponent(index, component);
    }

    // Takes the same arguments as AddProjectileShooting and fills a fresh or pooled instance the
    // same way. It differs only in the last call, so it also works when the entity has no
    // projectile shooting component yet.
    public void ReplaceProjectileShooting(uint newParentProjectileId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newParentOwnerId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentCharacterId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentWeaponId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingTriggerSettings newTrigger, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileAimSettings newAimSettings, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingLimitSettings newShootingLimit) {
        var index = ClientComponentsLookup.ProjectileShooting;
        // A new instance is built instead of editing the attached one. Entitas can then hand the
        // previous instance back to the pool and raise a replaced event with both old and new
        // values.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent));
        component.parentProjectileId = newParentProjectileId;
        component.parentOwnerId = newParentOwnerId;
        component.parentCharacterId = newParentCharacterId;
        component.parentWeaponId = newParentWeaponId;
        component.trigger = newTrigger;
        component.aimSettings = newAimSettings;
        component.shootingLimit = newShootingLimit;
        // ReplaceComponent adds the component if the slot is empty and otherwise swaps it in. It
        // raises the replaced event even when every value is unchanged, so reactive systems
        // watching this component run again after each call.
        ReplaceComponent(index, component);
    }

    // Entitas RemoveComponent throws if the component is absent, so callers must know it is
    // attached. The removed instance goes back to this index's pool for a later CreateComponent.
    public void RemoveProjectileShooting() {
        RemoveComponent(ClientComponentsLookup.ProjectileShooting);
    }

    // GetComponent reads the slot directly and returns null when the component is absent, so the
    // cast yields null. Check hasProjectileSpawnResolver before reading the resolver.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent projectileSpawnResolver { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent)GetComponent(ClientComponentsLookup.ProjectileSpawnResolver); } }
    // Tests only whether the slot is filled and never creates a component. Use it to choose
    // between Add and Replace and to guard the getter above.
    public bool hasProjectileSpawnResolver { get { return HasComponent(ClientComponentsLookup.ProjectileSpawnResolver); } }

    // Stores an implementation of IProjectileSpawnResolver in a component. The resolver object is
    // kept by reference, so whoever created it and the entity share that one instance.
    public void AddProjectileSpawnResolver(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileSpawnResolver newResolver) {
        var index = ClientComponentsLookup.ProjectileSpawnResolver;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent));
        // The single field is overwritten because a pooled instance may still point at a resolver
        // from an earlier owner.
        component.resolver = newResolver;
        AddComponent(index, component);
    }

    // Swaps in a new resolver and fires the replaced event. Passing the resolver that is already
    // attached still counts as a replacement.
    public void ReplaceProjectileSpawnResolver(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.IProjectileSpawnResolver newResolver) {
        var index = ClientComponentsLookup.ProjectileSpawnResolver;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent));
        component.resolver = newResolver;
        // Whether the old component existed or not, the slot ends up holding the new instance
        // after this call.
        ReplaceComponent(index, component);
    }

    // Fails if no spawn resolver is attached. Test hasProjectileSpawnResolver first when that is
    // not certain.
    public void RemoveProjectileSpawnResolver() {
        RemoveComponent(ClientComponentsLookup.ProjectileSpawnResolver);
    }

    // Returns null when no trajectory component is attached. The component exposes its data
    // through the capitalised Trajectory field, unlike the lower-case fields of the neighbouring
    // components.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent projectileTrajectory { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent)GetComponent(ClientComponentsLookup.ProjectileTrajectory); } }
    public bool hasProjectileTrajectory { get { return HasComponent(ClientComponentsLookup.ProjectileTrajectory); } }

    // Attaches a trajectory given as the ITrajectory interface, so any implementation can be
    // stored. The reference is kept as given and is not copied.
    public void AddProjectileTrajectory(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ITrajectory newTrajectory) {
        var index = ClientComponentsLookup.ProjectileTrajectory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent));
        // The field is written even on a brand-new instance, so a pooled one never carries over a
        // trajectory from the entity that used it before.
        component.Trajectory = newTrajectory;
        AddComponent(index, component);
    }

    // Use this to change trajectory on an entity that may already have one. It never throws for an
    // existing component, unlike AddProjectileTrajectory.
    public void ReplaceProjectileTrajectory(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ITrajectory newTrajectory) {
        var index = ClientComponentsLookup.ProjectileTrajectory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent));
        component.Trajectory = newTrajectory;
        ReplaceComponent(index, component);
    }

    // The detached component returns to the trajectory pool, and its Trajectory field keeps its
    // old reference until the next CreateComponent overwrites it.
    public void RemoveProjectileTrajectory() {
        RemoveComponent(ClientComponentsLookup.ProjectileTrajectory);
    }

    // Null when absent. It holds ProjectileVolumeSettings as one value in the settings field.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent projectileVolume { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent)GetComponent(ClientComponentsLookup.ProjectileVolume); } }
    public bool hasProjectileVolume { get { return HasComponent(ClientComponentsLookup.ProjectileVolume); } }

    // Wraps a ProjectileVolumeSettings value in a pooled component and attaches it. It throws if a
    // volume component is already present.
    public void AddProjectileVolume(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeSettings newSettings) {
        var index = ClientComponentsLookup.ProjectileVolume;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent));
        component.settings = newSettings;
        AddComponent(index, component);
    }

    // Builds a new component for the settings and swaps it in, or adds it if the slot was empty.
    public void ReplaceProjectileVolume(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeSettings newSettings) {
        var index = ClientComponentsLookup.ProjectileVolume;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent));
        component.settings = newSettings;
        ReplaceComponent(index, component);
    }

    // Throws if the volume component is not attached.
    public void RemoveProjectileVolume() {
        RemoveComponent(ClientComponentsLookup.ProjectileVolume);
    }

    // This component keeps its count in a capitalised Value field of type uint, so it cannot go
    // below zero.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent projectilesCount { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent)GetComponent(ClientComponentsLookup.ProjectilesCount); } }
    public bool hasProjectilesCount { get { return HasComponent(ClientComponentsLookup.ProjectilesCount); } }

    // The count is stored exactly as passed. Zero is accepted, and this code applies no upper
    // bound.
    public void AddProjectilesCount(uint newValue) {
        var index = ClientComponentsLookup.ProjectilesCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Each call raises the replaced event. Setting the same count twice, such as 3 and then 3,
    // still triggers systems that react to the count.
    public void ReplaceProjectilesCount(uint newValue) {
        var index = ClientComponentsLookup.ProjectilesCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Removing the count differs from setting it to zero: after removal hasProjectilesCount is
    // false and the getter returns null.
    public void RemoveProjectilesCount() {
        RemoveComponent(ClientComponentsLookup.ProjectilesCount);
    }

    // Null when the entity has no Puskar ability component.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent puskarAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent)GetComponent(ClientComponentsLookup.PuskarAbility); } }
    public bool hasPuskarAbility { get { return HasComponent(ClientComponentsLookup.PuskarAbility); } }

    // Takes thirteen values, mostly FloatField, with one UintField for the self damage amount per
    // tick and one StringField for vfx, all from the Replication namespace. Each is stored
    // unchanged in the field of matching name.
    public void AddPuskarAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSelfDamageTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSelfDamageAmountPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActualZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadiusSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newVampiringFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newVfx) {
        var index = ClientComponentsLookup.PuskarAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent));
        // Every one of the thirteen fields is written in turn. A pooled instance reused from
        // another character would otherwise keep that character's cooldown, zone or vfx values.
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.selfDamageTickTime = newSelfDamageTickTime;
        component.selfDamageAmountPerTick = newSelfDamageAmountPerTick;
        component.minHealthPercent = newMinHealthPercent;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.actualZoneRadius = newActualZoneRadius;
        component.zoneRadiusSpeed = newZoneRadiusSpeed;
        component.zoneDamage = newZoneDamage;
        component.zoneSpeedFactor = newZoneSpeedFactor;
        component.vampiringFactor = newVampiringFactor;
        component.vfx = newVfx;
        AddComponent(index, component);
    }

    // Has the same thirteen parameters and the same order of assignments as AddPuskarAbility. Keep
    // the two in step when fields change.
    public void ReplacePuskarAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSelfDamageTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSelfDamageAmountPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActualZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadiusSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newVampiringFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newVfx) {
        var index = ClientComponentsLookup.PuskarAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.selfDamageTickTime = newSelfDamageTickTime;
        component.selfDamageAmountPerTick = newSelfDamageAmountPerTick;
        component.minHealthPercent = newMinHealthPercent;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.actualZoneRadius = newActualZoneRadius;
        component.zoneRadiusSpeed = newZoneRadiusSpeed;
        component.zoneDamage = newZoneDamage;
        component.zoneSpeedFactor = newZoneSpeedFactor;
        component.vampiringFactor = newVampiringFactor;
        component.vfx = newVfx;
        // Swaps in the filled instance or adds it when absent, then raises the replaced event with
        // the previous and new components.
        ReplaceComponent(index, component);
    }

    // Throws if the Puskar ability component is absent. The freed instance goes back to its pool
    // still holding the field values it had.
    public void RemovePuskarAbility() {
        RemoveComponent(ClientComponentsLookup.PuskarAbility);
    }

    // Null when absent. It pairs an AbilityId with a BlueprintId called characterId.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent relatedToAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)GetComponent(ClientComponentsLookup.RelatedToAbility); } }
    public bool hasRelatedToAbility { get { return HasComponent(ClientComponentsLookup.RelatedToAbility); } }

    // The character is given as a BlueprintId from the meta engine model and not as a CcgEntityId
    // like the ids in AddProjectileShooting, so the two id kinds are not interchangeable.
    public void AddRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.RelatedToAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    // Both ids are overwritten together, so there is no way to change one while keeping the other
    // apart from passing the old value again.
    public void ReplaceRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.RelatedToAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    // Throws if the entity has no RelatedToAbility component.
    public void RemoveRelatedToAbility() {
        RemoveComponent(ClientComponentsLookup.RelatedToAbility);
    }

    // The stored value sits in a lower-case value field, not Value as in ProjectilesCount.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent reloadsCount { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)GetComponent(ClientComponentsLookup.ReloadsCount); } }
    public bool hasReloadsCount { get { return HasComponent(ClientComponentsLookup.ReloadsCount); } }

    // Attaches an unsigned reload count. This code does no range check.
    public void AddReloadsCount(uint newValue) {
        var index = ClientComponentsLookup.ReloadsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replacing with the same number still fires the replaced event.
    public void ReplaceReloadsCount(uint newValue) {
        var index = ClientComponentsLookup.ReloadsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if no reload count is attached.
    public void RemoveReloadsCount() {
        RemoveComponent(ClientComponentsLookup.ReloadsCount);
    }

    // A flag component that carries no data: only whether the component is present matters, so
    // this is a bool property instead of Add and Remove methods.
    public bool isRemoteControl {
        // True exactly when the RemoteControl slot holds a component.
        get { return HasComponent(ClientComponentsLookup.RemoteControl); }
        set {
            // The guard makes the setter idempotent. Setting true on an entity that already has
            // the flag, or false on one without it, does nothing. Without the guard AddComponent
            // or RemoveComponent would throw in those cases.
            if (value != isRemoteControl) {
                var index = ClientComponentsLookup.RemoteControl;
                // Only the true branch needs an instance to attach. The false branch only clears
                // the slot.
                if (value) {
                    // Flag components still go through the per-index pool that RemoveComponent
                    // fills.
                    var componentPool = GetComponentPool(index);
                    // If the pool holds an instance it is popped, so a pool with two entries is
                    // left with one. With an empty pool the remoteControlComponent instance is
                    // used instead, so no new object is created in that case.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : remoteControlComponent;

                    // Raises the added event, so reactive systems see the flag turn on.
                    AddComponent(index, component);
                } else {
                    // Raises the removed event and puts the instance into the pool, where a later
                    // set to true will pop it.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Null when absent. Holds an unsigned frame number in Value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent remoteFrame { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent)GetComponent(ClientComponentsLookup.RemoteFrame); } }
    public bool hasRemoteFrame { get { return HasComponent(ClientComponentsLookup.RemoteFrame); } }

    // Stores the frame number as given. It throws if a RemoteFrame component is already attached.
    public void AddRemoteFrame(uint newValue) {
        var index = ClientComponentsLookup.RemoteFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Use this to update the frame each time. It adds the component when missing and replaces it
    // otherwise, so it never throws for an existing component.
    public void ReplaceRemoteFrame(uint newValue) {
        var index = ClientComponentsLookup.RemoteFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if RemoteFrame is not attached.
    public void RemoveRemoteFrame() {
        RemoveComponent(ClientComponentsLookup.RemoteFrame);
    }

    // Null when absent. It carries four ReplicationSet values named Public, Private, Init and
    // Interpolation.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent replication { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)GetComponent(ClientComponentsLookup.Replication); } }
    public bool hasReplication { get { return HasComponent(ClientComponentsLookup.Replication); } }

    // The four sets are stored in the order Public, Private, Init, Interpolation. Swapping
    // arguments of the same type compiles without error, so keep the order when calling.
    public void AddReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = ClientComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        // All four fields are assigned so a pooled component cannot keep sets from an earlier
        // entity.
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        AddComponent(index, component);
    }

    // Takes the same four sets in the same order as AddReplication.
    public void ReplaceReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = ClientComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        // Adds or swaps the replication component and raises the replaced event, even when the
        // same four set references are passed again.
        ReplaceComponent(index, component);
    }

    // Throws if the entity has no replication component.
    public void RemoveReplication() {
        RemoveComponent(ClientComponentsLookup.Replication);
    }

    // Null when absent. Holds an unsigned id in Value.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent replicationId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)GetComponent(ClientComponentsLookup.ReplicationId); } }
    public bool hasReplicationId { get { return HasComponent(ClientComponentsLookup.ReplicationId); } }

    // Stores the id unchanged. The id is not checked for uniqueness across entities, and Add
    // throws only if this entity already has one.
    public void AddReplicationId(uint newValue) {
        var index = ClientComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Changing the id fires the replaced event, so anything that reacts to ReplicationId changes
    // runs again.
    public void ReplaceReplicationId(uint newValue) {
        var index = ClientComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws when no ReplicationId is attached.
    public void RemoveReplicationId() {
        RemoveComponent(ClientComponentsLookup.ReplicationId);
    }

    // Null when the entity has no replication manager component.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)GetComponent(ClientComponentsLookup.ReplicationManager); } }
    public bool hasReplicationManager { get { return HasComponent(ClientComponentsLookup.ReplicationManager); } }

    // Starts the manager with the given last sync id, which may be zero. It throws if a manager
    // component is already attached.
    public void AddReplicationManager(uint newLastSyncId) {
        var index = ClientComponentsLookup.ReplicationManager;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent));
        // LastSyncId is the only field and is overwritten here because the instance may come from
        // the pool.
        component.LastSyncId = newLastSyncId;
        // Attaching raises the added event, so groups matching on the replication manager pick up
        // this entity.
        AddComponent(index, component);
    }
}
