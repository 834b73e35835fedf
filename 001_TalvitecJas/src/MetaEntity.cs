/// <summary>
/// Gives typed access to every component kind this entity can hold, each reached through an integer
/// slot taken from MetaComponentsLookup, while all component storage, pooling and change events
/// live in the Entitas base entity. Data components get a getter, a has-check and Add, Replace and
/// Remove methods: Add and Replace ask CreateComponent for an instance of the slot's type (reused
/// from that slot's pool when one is waiting), copy every argument into it, and only then pass it
/// to AddComponent or ReplaceComponent, so listeners observe a fully filled component. Three
/// data-less markers are exposed instead as bool properties that add or remove either a pooled
/// instance or a shared static one. The class keeps no per-entity state of its own beyond what the
/// base entity stores.
/// </summary>
public sealed class MetaEntity : Entitas.Entity, global::IAbilityEntity, global::IActivateByAbilityEntity, global::IAgroDescriptionEntity, global::IAnimatableObjectEntity, global::IAutoReplicationAppliedEntity, global::IBeaconEntity, global::IBigTurretBossEntity, global::ICharacterEntity, global::ICharacterSlotNumberEntity, global::IClientOnlyAbilityEntity, global::IDamageZoneDescriptionEntity, global::IDamageZoneGeneratorEntity, global::IDamageZoneGroupsMapEntity, global::IDirectionEntity, global::IDynamicEnvironmentEntity, global::IGrantBeaconPointsToTeamGlobalEventEntity, global::IHermitDotCharacterSettingsEntity, global::IHermitDotGlobalSettingsEntity, global::IHermitDotWeaponSettingsEntity, global::IMetaPartOfEntity, global::IMetaSourceLinkEntity, global::IMultipleCooldownDescriptionEntity, global::INameEntity, global::IPositionEntity, global::IReplicationEntity, global::IReplicationIdEntity, global::IReplicationManagerEntity, global::IResetBeaconsGlobalEventEntity, global::ISimpleCooldownDescriptionEntity, global::ISpawnDelayRequiredEntity, global::ISpawnPointEntity, global::ISwarmAbilityEntity, global::ITeamEntity, global::IToggleCooldownDescriptionEntity, global::ITransportModeAbilityEntity, global::IUltraShieldAbilityEntity, global::IWeaponMetaDefinitionsEntity, global::IWeaponMultipleTargetsEntity {

    /// <summary>
    /// Entitas GetComponent throws when the slot is empty, so callers check hasAbility first; the
    /// cast relies on this slot only ever being filled with an AbilityComponent, as the methods
    /// below do.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent ability { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)GetComponent(MetaComponentsLookup.Ability); } }
    /// <summary>
    /// Presence test by slot index alone; it allocates nothing and never throws, which makes it the
    /// guard to use before reading the ability getter.
    /// </summary>
    public bool hasAbility { get { return HasComponent(MetaComponentsLookup.Ability); } }

    /// <summary>
    /// AddComponent throws if the entity already has a component in this slot or is not enabled, so
    /// this is only for entities known to lack one; ReplaceAbility covers the unknown case.
    /// </summary>
    public void AddAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = MetaComponentsLookup.Ability;
        // CreateComponent may hand back an instance recycled from this slot's pool that still
        // carries another entity's ids; both assignments below overwrite those leftovers before
        // the instance is attached.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // Attaching comes last on purpose: OnComponentAdded handlers and group membership updates
        // run inside this call, and they would otherwise see a half-filled component.
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not an ability component is present: ReplaceComponent adds when the slot is
    /// empty and swaps when it is filled, always with a fresh or pooled instance rather than
    /// editing the current one in place.
    /// </summary>
    public void ReplaceAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = MetaComponentsLookup.Ability;
        // Building a new instance instead of mutating the existing one means any code still
        // holding the previous component keeps reading the previous ids until it re-reads the
        // getter.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // When a previous component existed, Entitas pushes it back into the slot's pool and
        // raises OnComponentReplaced even if the new ids equal the old ones, so reactive systems
        // fire on every call.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// RemoveComponent throws if the slot is empty; on success the detached instance goes back into
    /// the slot's pool, so a reference kept to it may later be refilled for another entity.
    /// </summary>
    public void RemoveAbility() {
        RemoveComponent(MetaComponentsLookup.Ability);
    }
    /// <summary>
    /// Throws when absent like every getter here; the component bundles a slot number with the same
    /// pair of ids that the ability component carries.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent activateByAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)GetComponent(MetaComponentsLookup.ActivateByAbility); } }
    public bool hasActivateByAbility { get { return HasComponent(MetaComponentsLookup.ActivateByAbility); } }

    /// <summary>
    /// newAbilitySlot is a plain int copied unchecked, so negative or out-of-range slots are stored
    /// as given; range rules, if any, live with whatever reads the component.
    /// </summary>
    public void AddActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = MetaComponentsLookup.ActivateByAbility;
        // A pooled instance may hold an earlier slot and ids; the three assignments that follow
        // replace all of them.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // Fails if an activate-by-ability component is already attached, which keeps one pending
        // activation per entity; use the replace variant to overwrite.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps in one step; a second call with the same slot and ids still produces a
    /// replaced event.
    /// </summary>
    public void ReplaceActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = MetaComponentsLookup.ActivateByAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // The previous instance, if any, is returned to the pool here, so it should not be read
        // after this call through an older reference.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when nothing is attached; after success hasActivateByAbility reports false and the
    /// getter throws.
    /// </summary>
    public void RemoveActivateByAbility() {
        RemoveComponent(MetaComponentsLookup.ActivateByAbility);
    }
    /// <summary>
    /// Each field of this component is a replication field wrapper rather than a raw number, so
    /// reading the actual window size or distance goes through those wrapper types.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent agroDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent)GetComponent(MetaComponentsLookup.AgroDescription); } }
    /// <summary>
    /// A cheap guard before the throwing getter above.
    /// </summary>
    public bool hasAgroDescription { get { return HasComponent(MetaComponentsLookup.AgroDescription); } }

    /// <summary>
    /// Window size, section count and distance are copied as passed; nothing here checks that the
    /// section count is non-zero or that either float is positive.
    /// </summary>
    public void AddAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance) {
        var index = MetaComponentsLookup.AgroDescription;
        // A pooled instance may arrive with another entity's agro values; all three are
        // overwritten below.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent));
        component.agroWindowSizeSeconds = newAgroWindowSizeSeconds;
        component.agroWindowSections = newAgroWindowSections;
        component.agroDistance = newAgroDistance;
        // Attach after filling so group listeners observe the complete description.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same arguments as the add variant; use this one when a description may already be present,
    /// since AddComponent would throw on a duplicate.
    /// </summary>
    public void ReplaceAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance) {
        var index = MetaComponentsLookup.AgroDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent));
        component.agroWindowSizeSeconds = newAgroWindowSizeSeconds;
        component.agroWindowSections = newAgroWindowSections;
        component.agroDistance = newAgroDistance;
        // Replaces even when values are unchanged, so anything reacting to agro description
        // changes will run again.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no agro description is attached.
    /// </summary>
    public void RemoveAgroDescription() {
        RemoveComponent(MetaComponentsLookup.AgroDescription);
    }
    /// <summary>
    /// Holds only a string id; reading when absent throws, so guard with hasAnimatableObject.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent animatableObject { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)GetComponent(MetaComponentsLookup.AnimatableObject); } }
    public bool hasAnimatableObject { get { return HasComponent(MetaComponentsLookup.AnimatableObject); } }

    /// <summary>
    /// newId is a string reference copied as is, so null or an empty string is accepted without any
    /// check here.
    /// </summary>
    public void AddAnimatableObject(string newId) {
        var index = MetaComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        // Fails on a second add for the same entity, keeping at most one animatable id per entity.
        AddComponent(index, component);
    }

    /// <summary>
    /// Use to change the id of an entity that may already carry one; the old component is recycled
    /// into the pool.
    /// </summary>
    public void ReplaceAnimatableObject(string newId) {
        var index = MetaComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        // A replaced event is raised for any call, including one that passes the same id.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when the entity carries no animatable object component.
    /// </summary>
    public void RemoveAnimatableObject() {
        RemoveComponent(MetaComponentsLookup.AnimatableObject);
    }

    /// <summary>
    /// Fallback instance handed to any entity that sets the flag while this slot's pool is empty,
    /// so several entities can end up holding this very object at the same time.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.AutoReplicationAppliedComponent autoReplicationAppliedComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.AutoReplicationAppliedComponent();

    /// <summary>
    /// Marker exposed as a bool: the getter is a presence test, and the setter adds or removes the
    /// component instead of storing any value.
    /// </summary>
    public bool isAutoReplicationApplied {
        get { return HasComponent(MetaComponentsLookup.AutoReplicationApplied); }
        set {
            // Compares against current presence first, so writing the same value twice does
            // nothing; without this guard a second true would hit AddComponent's duplicate check
            // and a second false would hit RemoveComponent's missing-component check.
            if (value != isAutoReplicationApplied) {
                var index = MetaComponentsLookup.AutoReplicationApplied;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Prefers a pooled instance and falls back to the shared static one. Example:
                    // pool Count 2 pops the top instance and leaves Count 1; pool Count 0 attaches
                    // the static instance.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : autoReplicationAppliedComponent;

                    // AddComponent raises the added event, so setting the flag to true is
                    // observable by groups and reactive systems like any data component.
                    AddComponent(index, component);
                } else {
                    // RemoveComponent pushes the detached instance into this slot's pool, so once
                    // the static instance has been removed it circulates through the pool like any
                    // other.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Reading when absent throws; the beacon component carries only a numeric id.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent beacon { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)GetComponent(MetaComponentsLookup.Beacon); } }
    public bool hasBeacon { get { return HasComponent(MetaComponentsLookup.Beacon); } }

    /// <summary>
    /// newId is a uint, so negative values cannot be passed and zero is stored like any other id.
    /// </summary>
    public void AddBeacon(uint newId) {
        var index = MetaComponentsLookup.Beacon;
        // Any pooled instance gets its id overwritten on the next line.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent));
        component.id = newId;
        // Throws if a beacon component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the beacon id; the previous instance returns to the pool.
    /// </summary>
    public void ReplaceBeacon(uint newId) {
        var index = MetaComponentsLookup.Beacon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent));
        component.id = newId;
        // Fires a replaced event even for an unchanged id.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the entity carries no beacon component.
    /// </summary>
    public void RemoveBeacon() {
        RemoveComponent(MetaComponentsLookup.Beacon);
    }
    /// <summary>
    /// Seven plain values describing the beacon; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent beaconDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent)GetComponent(MetaComponentsLookup.BeaconDescription); } }
    public bool hasBeaconDescription { get { return HasComponent(MetaComponentsLookup.BeaconDescription); } }

    /// <summary>
    /// All seven arguments are stored as passed; no relation between capacity, per-invader points
    /// and reverse points is enforced, and sqrRadius is kept exactly as given with no squaring or
    /// square root applied here.
    /// </summary>
    public void AddBeaconDescription(float newSqrRadius, float newHeight, float newTeamPoints, float newPointsCapacity, float newPointsPerInvader, float newPointsReverse, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newInitialTeam) {
        var index = MetaComponentsLookup.BeaconDescription;
        // A pooled instance may still carry an earlier beacon's numbers; every one of the seven
        // fields is overwritten below.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent));
        component.sqrRadius = newSqrRadius;
        component.height = newHeight;
        component.teamPoints = newTeamPoints;
        component.pointsCapacity = newPointsCapacity;
        component.pointsPerInvader = newPointsPerInvader;
        component.pointsReverse = newPointsReverse;
        component.initialTeam = newInitialTeam;
        // Attached only after all seven fields are set, so listeners never see a partial
        // description.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same seven arguments; use when a description may already be attached.
    /// </summary>
    public void ReplaceBeaconDescription(float newSqrRadius, float newHeight, float newTeamPoints, float newPointsCapacity, float newPointsPerInvader, float newPointsReverse, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newInitialTeam) {
        var index = MetaComponentsLookup.BeaconDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconDescriptionComponent));
        component.sqrRadius = newSqrRadius;
        component.height = newHeight;
        component.teamPoints = newTeamPoints;
        component.pointsCapacity = newPointsCapacity;
        component.pointsPerInvader = newPointsPerInvader;
        component.pointsReverse = newPointsReverse;
        component.initialTeam = newInitialTeam;
        // The former description, if any, returns to the pool, and a replaced event fires
        // regardless of whether values changed.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no beacon description is attached.
    /// </summary>
    public void RemoveBeaconDescription() {
        RemoveComponent(MetaComponentsLookup.BeaconDescription);
    }
    /// <summary>
    /// Boss configuration held as replication field wrappers; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent bigTurretBoss { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)GetComponent(MetaComponentsLookup.BigTurretBoss); } }
    public bool hasBigTurretBoss { get { return HasComponent(MetaComponentsLookup.BigTurretBoss); } }

    /// <summary>
    /// Eleven values covering model and AI asset names, starting position and direction, hit
    /// points, regeneration, score rewards and a display name; each is copied into the field of the
    /// same role with nothing derived or checked.
    /// </summary>
    public void AddBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = MetaComponentsLookup.BigTurretBoss;
        // A pooled instance may carry another boss's configuration; all eleven fields are
        // overwritten below, so no stale value survives.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent));
        component.modelAssetName = newModelAssetName;
        component.aiAssetName = newAiAssetName;
        component.initialPosition = newInitialPosition;
        component.initialDirection = newInitialDirection;
        component.hitPoints = newHitPoints;
        component.hitPointsRegenerateTickTime = newHitPointsRegenerateTickTime;
        component.hitPointsRegeneratePerTick = newHitPointsRegeneratePerTick;
        component.regenerationSegments = newRegenerationSegments;
        component.scoreForDamage = newScoreForDamage;
        component.scoreForKill = newScoreForKill;
        component.name = newName;
        // Throws if a boss component is already attached to this entity.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same eleven arguments as the add variant; adds or swaps in one call.
    /// </summary>
    public void ReplaceBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = MetaComponentsLookup.BigTurretBoss;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent));
        component.modelAssetName = newModelAssetName;
        component.aiAssetName = newAiAssetName;
        component.initialPosition = newInitialPosition;
        component.initialDirection = newInitialDirection;
        component.hitPoints = newHitPoints;
        component.hitPointsRegenerateTickTime = newHitPointsRegenerateTickTime;
        component.hitPointsRegeneratePerTick = newHitPointsRegeneratePerTick;
        component.regenerationSegments = newRegenerationSegments;
        component.scoreForDamage = newScoreForDamage;
        component.scoreForKill = newScoreForKill;
        component.name = newName;
        // The previous boss component, if any, returns to the pool and a replaced event fires.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the entity has no boss component.
    /// </summary>
    public void RemoveBigTurretBoss() {
        RemoveComponent(MetaComponentsLookup.BigTurretBoss);
    }
    /// <summary>
    /// Holds an IBossActivation object; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent bossActivation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent)GetComponent(MetaComponentsLookup.BossActivation); } }
    public bool hasBossActivation { get { return HasComponent(MetaComponentsLookup.BossActivation); } }

    /// <summary>
    /// The interface reference is stored, not copied, so the component and the caller share one
    /// object, and later changes made through that object raise no replaced event.
    /// </summary>
    public void AddBossActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivation) {
        var index = MetaComponentsLookup.BossActivation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent));
        component.bossActivation = newBossActivation;
        // Fails on a second add; use the replace variant to swap in another activation object.
        AddComponent(index, component);
    }

    /// <summary>
    /// Swapping the activation object here does raise a replaced event, unlike mutating the current
    /// object in place.
    /// </summary>
    public void ReplaceBossActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivation) {
        var index = MetaComponentsLookup.BossActivation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationComponent));
        component.bossActivation = newBossActivation;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when nothing is attached in this slot.
    /// </summary>
    public void RemoveBossActivation() {
        RemoveComponent(MetaComponentsLookup.BossActivation);
    }
    /// <summary>
    /// Uses the same IBossActivation type as bossActivation but a separate slot, so an entity can
    /// hold both at once, each with its own object.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent bossActivationDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent)GetComponent(MetaComponentsLookup.BossActivationDescription); } }
    public bool hasBossActivationDescription { get { return HasComponent(MetaComponentsLookup.BossActivationDescription); } }

    /// <summary>
    /// Stores the reference as passed; nothing links it to the object in the bossActivation slot.
    /// </summary>
    public void AddBossActivationDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivation) {
        var index = MetaComponentsLookup.BossActivationDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent));
        component.bossActivation = newBossActivation;
        // Throws if a description is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the description's activation object; the previous instance returns to the
    /// pool.
    /// </summary>
    public void ReplaceBossActivationDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivation) {
        var index = MetaComponentsLookup.BossActivationDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationDescriptionComponent));
        component.bossActivation = newBossActivation;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no activation description is attached.
    /// </summary>
    public void RemoveBossActivationDescription() {
        RemoveComponent(MetaComponentsLookup.BossActivationDescription);
    }
    /// <summary>
    /// Wraps one activation time; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent bossActivationSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent)GetComponent(MetaComponentsLookup.BossActivationSettings); } }
    public bool hasBossActivationSettings { get { return HasComponent(MetaComponentsLookup.BossActivationSettings); } }

    /// <summary>
    /// The time arrives as a FloatField wrapper and is stored unchanged; zero or negative values
    /// are not rejected here.
    /// </summary>
    public void AddBossActivationSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime) {
        var index = MetaComponentsLookup.BossActivationSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent));
        component.activationTime = newActivationTime;
        // Throws if activation settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Use to change the activation time on an entity that may already have settings.
    /// </summary>
    public void ReplaceBossActivationSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime) {
        var index = MetaComponentsLookup.BossActivationSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationSettingsComponent));
        component.activationTime = newActivationTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no activation settings are attached.
    /// </summary>
    public void RemoveBossActivationSettings() {
        RemoveComponent(MetaComponentsLookup.BossActivationSettings);
    }
    /// <summary>
    /// Pairs a string id with an IBigTurretBossSettings object; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent bossDeathSequenceSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent)GetComponent(MetaComponentsLookup.BossDeathSequenceSettings); } }
    public bool hasBossDeathSequenceSettings { get { return HasComponent(MetaComponentsLookup.BossDeathSequenceSettings); } }

    /// <summary>
    /// Both arguments are stored by reference, so the settings object stays shared with the caller
    /// and a null id or settings value is accepted without checks.
    /// </summary>
    public void AddBossDeathSequenceSettings(string newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBigTurretBossSettings newSettings) {
        var index = MetaComponentsLookup.BossDeathSequenceSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent));
        component.id = newId;
        component.settings = newSettings;
        // Throws if death sequence settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps id and settings together; a pooled instance has both fields overwritten first.
    /// </summary>
    public void ReplaceBossDeathSequenceSettings(string newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBigTurretBossSettings newSettings) {
        var index = MetaComponentsLookup.BossDeathSequenceSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathSequenceSettingsComponent));
        component.id = newId;
        component.settings = newSettings;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no death sequence settings are attached.
    /// </summary>
    public void RemoveBossDeathSequenceSettings() {
        RemoveComponent(MetaComponentsLookup.BossDeathSequenceSettings);
    }
    /// <summary>
    /// A single plain float, not a replication wrapper; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent bossHealthHudSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent)GetComponent(MetaComponentsLookup.BossHealthHudSettings); } }
    public bool hasBossHealthHudSettings { get { return HasComponent(MetaComponentsLookup.BossHealthHudSettings); } }

    /// <summary>
    /// The distance is stored as passed; zero and negative values are accepted here.
    /// </summary>
    public void AddBossHealthHudSettings(float newHudShowDistance) {
        var index = MetaComponentsLookup.BossHealthHudSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent));
        component.hudShowDistance = newHudShowDistance;
        // Throws if HUD settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the distance; a replaced event fires even when it is unchanged.
    /// </summary>
    public void ReplaceBossHealthHudSettings(float newHudShowDistance) {
        var index = MetaComponentsLookup.BossHealthHudSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossHealthHudSettingsComponent));
        component.hudShowDistance = newHudShowDistance;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no HUD settings are attached.
    /// </summary>
    public void RemoveBossHealthHudSettings() {
        RemoveComponent(MetaComponentsLookup.BossHealthHudSettings);
    }
    /// <summary>
    /// Character identity, level and perk levels; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent character { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)GetComponent(MetaComponentsLookup.Character); } }
    public bool hasCharacter { get { return HasComponent(MetaComponentsLookup.Character); } }

    /// <summary>
    /// newPerksLevels is kept by reference, so the read-only view does not stop the caller from
    /// changing the underlying dictionary later, and such changes raise no replaced event; null is
    /// accepted as well.
    /// </summary>
    public void AddCharacter(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, int newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = MetaComponentsLookup.Character;
        // A pooled instance may still point at another character's perk dictionary; the assignment
        // below replaces that reference.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        // Throws if a character component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Swapping in a new dictionary through this method is the way to make perk changes visible to
    /// replaced-event listeners.
    /// </summary>
    public void ReplaceCharacter(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newId, int newLevel, System.Collections.Generic.IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = MetaComponentsLookup.Character;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        // The old component returns to the pool; code holding it should stop reading it after this
        // call.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no character component is attached.
    /// </summary>
    public void RemoveCharacter() {
        RemoveComponent(MetaComponentsLookup.Character);
    }
    /// <summary>
    /// A single uint slot number; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent characterSlotNumber { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)GetComponent(MetaComponentsLookup.CharacterSlotNumber); } }
    public bool hasCharacterSlotNumber { get { return HasComponent(MetaComponentsLookup.CharacterSlotNumber); } }

    /// <summary>
    /// Stored as passed; being unsigned it cannot be negative, and zero is accepted.
    /// </summary>
    public void AddCharacterSlotNumber(uint newValue) {
        var index = MetaComponentsLookup.CharacterSlotNumber;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent));
        component.value = newValue;
        // Throws if a slot number is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the slot number; the previous instance is recycled.
    /// </summary>
    public void ReplaceCharacterSlotNumber(uint newValue) {
        var index = MetaComponentsLookup.CharacterSlotNumber;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no slot number is attached.
    /// </summary>
    public void RemoveCharacterSlotNumber() {
        RemoveComponent(MetaComponentsLookup.CharacterSlotNumber);
    }

    /// <summary>
    /// Shared fallback for the client-only marker when its pool is empty; several entities may hold
    /// this same object.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ClientOnlyAbilityComponent clientOnlyAbilityComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ClientOnlyAbilityComponent();

    /// <summary>
    /// Bool view of a data-less marker: reading tests presence, writing adds or removes the
    /// component.
    /// </summary>
    public bool isClientOnlyAbility {
        get { return HasComponent(MetaComponentsLookup.ClientOnlyAbility); }
        set {
            // Skips work when the requested state already holds, which keeps repeated writes from
            // reaching the throwing add and remove checks.
            if (value != isClientOnlyAbility) {
                var index = MetaComponentsLookup.ClientOnlyAbility;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Takes a pooled instance when Count is above zero, otherwise the static one;
                    // for example Count 1 pops the last pooled instance and leaves the pool empty.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : clientOnlyAbilityComponent;

                    AddComponent(index, component);
                } else {
                    // The removed instance, possibly the static one, is pushed into this slot's
                    // pool for the next true write.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// The component's single field is named Data and holds a ContestZoneSettings value; reading
    /// when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent contestZoneSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent)GetComponent(MetaComponentsLookup.ContestZoneSettings); } }
    public bool hasContestZoneSettings { get { return HasComponent(MetaComponentsLookup.ContestZoneSettings); } }

    /// <summary>
    /// The settings value is stored as passed into Data without inspection.
    /// </summary>
    public void AddContestZoneSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettings newData) {
        var index = MetaComponentsLookup.ContestZoneSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent));
        component.Data = newData;
        // Throws if contest zone settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the settings; a replaced event fires on every call.
    /// </summary>
    public void ReplaceContestZoneSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettings newData) {
        var index = MetaComponentsLookup.ContestZoneSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneSettingsComponent));
        component.Data = newData;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no contest zone settings are attached.
    /// </summary>
    public void RemoveContestZoneSettings() {
        RemoveComponent(MetaComponentsLookup.ContestZoneSettings);
    }
    /// <summary>
    /// Damage, group type and shield flag for a damage zone, held as replication wrappers; reading
    /// when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent damageZoneDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)GetComponent(MetaComponentsLookup.DamageZoneDescription); } }
    public bool hasDamageZoneDescription { get { return HasComponent(MetaComponentsLookup.DamageZoneDescription); } }

    /// <summary>
    /// The group type arrives as a signed IntField and the damage as an unsigned UintField; both
    /// are copied without range checks.
    /// </summary>
    public void AddDamageZoneDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newDamageGroupType, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDamageShields) {
        var index = MetaComponentsLookup.DamageZoneDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        // Throws if a description is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Use when a description may already be present; the old one is recycled.
    /// </summary>
    public void ReplaceDamageZoneDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newDamageGroupType, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDamageShields) {
        var index = MetaComponentsLookup.DamageZoneDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no damage zone description is attached.
    /// </summary>
    public void RemoveDamageZoneDescription() {
        RemoveComponent(MetaComponentsLookup.DamageZoneDescription);
    }
    /// <summary>
    /// Asset name, zone size, grounding flag and lifetime for a zone generator; reading when absent
    /// throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent damageZoneGenerator { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)GetComponent(MetaComponentsLookup.DamageZoneGenerator); } }
    public bool hasDamageZoneGenerator { get { return HasComponent(MetaComponentsLookup.DamageZoneGenerator); } }

    /// <summary>
    /// Five wrappers copied as passed; nothing here checks that height, radius or lifetime are
    /// positive or that the asset name is set.
    /// </summary>
    public void AddDamageZoneGenerator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var index = MetaComponentsLookup.DamageZoneGenerator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        // Throws if a generator is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all five values together.
    /// </summary>
    public void ReplaceDamageZoneGenerator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAsset, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newZoneToGroundCenterPoint, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime) {
        var index = MetaComponentsLookup.DamageZoneGenerator;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent));
        component.asset = newAsset;
        component.zoneHeight = newZoneHeight;
        component.zoneRadius = newZoneRadius;
        component.zoneToGroundCenterPoint = newZoneToGroundCenterPoint;
        component.lifeTime = newLifeTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no generator is attached.
    /// </summary>
    public void RemoveDamageZoneGenerator() {
        RemoveComponent(MetaComponentsLookup.DamageZoneGenerator);
    }
    /// <summary>
    /// A list of name and group id pairs; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent damageZoneGroupsMap { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)GetComponent(MetaComponentsLookup.DamageZoneGroupsMap); } }
    public bool hasDamageZoneGroupsMap { get { return HasComponent(MetaComponentsLookup.DamageZoneGroupsMap); } }

    /// <summary>
    /// The list is stored by reference, so later adds or removes by the caller change the component
    /// without any replaced event; duplicate names are allowed because it is a plain list.
    /// </summary>
    public void AddDamageZoneGroupsMap(System.Collections.Generic.List<(string, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var index = MetaComponentsLookup.DamageZoneGroupsMap;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        // Throws if a groups map is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Passing a new list here is the way to make map changes visible to replaced-event listeners.
    /// </summary>
    public void ReplaceDamageZoneGroupsMap(System.Collections.Generic.List<(string, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupId)> newZones) {
        var index = MetaComponentsLookup.DamageZoneGroupsMap;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent));
        component.zones = newZones;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no groups map is attached.
    /// </summary>
    public void RemoveDamageZoneGroupsMap() {
        RemoveComponent(MetaComponentsLookup.DamageZoneGroupsMap);
    }
    /// <summary>
    /// Box center and size, a kind, a start flag and an id; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent deathZone { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent)GetComponent(MetaComponentsLookup.DeathZone); } }
    public bool hasDeathZone { get { return HasComponent(MetaComponentsLookup.DeathZone); } }

    /// <summary>
    /// Vector3 is a struct, so center and size are copied and later changes to the caller's vectors
    /// do not reach the component; the string id is kept by reference.
    /// </summary>
    public void AddDeathZone(UnityEngine.Vector3 newCenter, UnityEngine.Vector3 newSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent.Type newType, bool newActiveAtStart, string newId) {
        var index = MetaComponentsLookup.DeathZone;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent));
        component.center = newCenter;
        component.size = newSize;
        component.type = newType;
        component.activeAtStart = newActiveAtStart;
        component.id = newId;
        // Throws if a death zone is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all five values; the previous instance is recycled.
    /// </summary>
    public void ReplaceDeathZone(UnityEngine.Vector3 newCenter, UnityEngine.Vector3 newSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent.Type newType, bool newActiveAtStart, string newId) {
        var index = MetaComponentsLookup.DeathZone;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.DeathZoneComponent));
        component.center = newCenter;
        component.size = newSize;
        component.type = newType;
        component.activeAtStart = newActiveAtStart;
        component.id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no death zone is attached.
    /// </summary>
    public void RemoveDeathZone() {
        RemoveComponent(MetaComponentsLookup.DeathZone);
    }
    /// <summary>
    /// A single Vector3; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent direction { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)GetComponent(MetaComponentsLookup.Direction); } }
    public bool hasDirection { get { return HasComponent(MetaComponentsLookup.Direction); } }

    /// <summary>
    /// The vector is copied as given; nothing here normalizes it or rejects a zero vector.
    /// </summary>
    public void AddDirection(UnityEngine.Vector3 newValue) {
        var index = MetaComponentsLookup.Direction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent));
        component.value = newValue;
        // Throws if a direction is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this to update direction each time it changes; every call raises a replaced event, even
    /// for the same vector.
    /// </summary>
    public void ReplaceDirection(UnityEngine.Vector3 newValue) {
        var index = MetaComponentsLookup.Direction;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no direction is attached.
    /// </summary>
    public void RemoveDirection() {
        RemoveComponent(MetaComponentsLookup.Direction);
    }
    /// <summary>
    /// Id, time scale and start flag; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent dynamicEnvironment { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)GetComponent(MetaComponentsLookup.DynamicEnvironment); } }
    public bool hasDynamicEnvironment { get { return HasComponent(MetaComponentsLookup.DynamicEnvironment); } }

    /// <summary>
    /// Time scale is stored as passed, so zero or negative scales are not rejected here.
    /// </summary>
    public void AddDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = MetaComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        // Throws if a dynamic environment component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all three values together.
    /// </summary>
    public void ReplaceDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart) {
        var index = MetaComponentsLookup.DynamicEnvironment;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent));
        component.id = newId;
        component.timeScale = newTimeScale;
        component.activeOnStart = newActiveOnStart;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no dynamic environment component is attached.
    /// </summary>
    public void RemoveDynamicEnvironment() {
        RemoveComponent(MetaComponentsLookup.DynamicEnvironment);
    }
    /// <summary>
    /// Carries one points amount; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent grantBeaconPointsToTeamGlobalEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent)GetComponent(MetaComponentsLookup.GrantBeaconPointsToTeamGlobalEvent); } }
    public bool hasGrantBeaconPointsToTeamGlobalEvent { get { return HasComponent(MetaComponentsLookup.GrantBeaconPointsToTeamGlobalEvent); } }

    /// <summary>
    /// The amount is a signed IntField, so negative amounts are stored as readily as positive ones.
    /// </summary>
    public void AddGrantBeaconPointsToTeamGlobalEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newPointsAmount) {
        var index = MetaComponentsLookup.GrantBeaconPointsToTeamGlobalEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent));
        component.pointsAmount = newPointsAmount;
        // Throws if this event component is already attached, so a second grant on the same entity
        // needs replace or a prior remove.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the amount; a replaced event fires each call.
    /// </summary>
    public void ReplaceGrantBeaconPointsToTeamGlobalEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newPointsAmount) {
        var index = MetaComponentsLookup.GrantBeaconPointsToTeamGlobalEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent));
        component.pointsAmount = newPointsAmount;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no grant event is attached.
    /// </summary>
    public void RemoveGrantBeaconPointsToTeamGlobalEvent() {
        RemoveComponent(MetaComponentsLookup.GrantBeaconPointsToTeamGlobalEvent);
    }
    /// <summary>
    /// Settings type without a Component suffix but used through the same slot pattern; reading
    /// when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings hermitDotCharacterSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)GetComponent(MetaComponentsLookup.HermitDotCharacterSettings); } }
    public bool hasHermitDotCharacterSettings { get { return HasComponent(MetaComponentsLookup.HermitDotCharacterSettings); } }

    /// <summary>
    /// The instant damage amount is an unsigned wrapper copied as passed.
    /// </summary>
    public void AddHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount) {
        var index = MetaComponentsLookup.HermitDotCharacterSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings));
        component.instantDamageAmount = newInstantDamageAmount;
        // Throws if character settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the amount; the previous instance is recycled.
    /// </summary>
    public void ReplaceHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount) {
        var index = MetaComponentsLookup.HermitDotCharacterSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings));
        component.instantDamageAmount = newInstantDamageAmount;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no character settings are attached.
    /// </summary>
    public void RemoveHermitDotCharacterSettings() {
        RemoveComponent(MetaComponentsLookup.HermitDotCharacterSettings);
    }
    /// <summary>
    /// Six timing and damage values, one of them a list of coefficients; reading when absent
    /// throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings hermitDotGlobalSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings)GetComponent(MetaComponentsLookup.HermitDotGlobalSettings); } }
    public bool hasHermitDotGlobalSettings { get { return HasComponent(MetaComponentsLookup.HermitDotGlobalSettings); } }

    /// <summary>
    /// Every value is stored as passed; nothing here checks that the tick duration divides the
    /// total duration or that the coefficient list is non-empty.
    /// </summary>
    public void AddHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage) {
        var index = MetaComponentsLookup.HermitDotGlobalSettings;
        // A pooled instance may still hold another entity's settings; all six fields are
        // overwritten below.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings));
        component.damageAccumulationTimeoutSeconds = newDamageAccumulationTimeoutSeconds;
        component.instantDamageDelaySeconds = newInstantDamageDelaySeconds;
        component.instantDamageCoefficients = newInstantDamageCoefficients;
        component.dotDurationSeconds = newDotDurationSeconds;
        component.dotTickDurationSeconds = newDotTickDurationSeconds;
        component.dotPercentFromInstanceDamage = newDotPercentFromInstanceDamage;
        // Throws if global settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same six values; adds or swaps in one call.
    /// </summary>
    public void ReplaceHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage) {
        var index = MetaComponentsLookup.HermitDotGlobalSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings));
        component.damageAccumulationTimeoutSeconds = newDamageAccumulationTimeoutSeconds;
        component.instantDamageDelaySeconds = newInstantDamageDelaySeconds;
        component.instantDamageCoefficients = newInstantDamageCoefficients;
        component.dotDurationSeconds = newDotDurationSeconds;
        component.dotTickDurationSeconds = newDotTickDurationSeconds;
        component.dotPercentFromInstanceDamage = newDotPercentFromInstanceDamage;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no global settings are attached.
    /// </summary>
    public void RemoveHermitDotGlobalSettings() {
        RemoveComponent(MetaComponentsLookup.HermitDotGlobalSettings);
    }
    /// <summary>
    /// One accumulation threshold; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings hermitDotWeaponSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings)GetComponent(MetaComponentsLookup.HermitDotWeaponSettings); } }
    public bool hasHermitDotWeaponSettings { get { return HasComponent(MetaComponentsLookup.HermitDotWeaponSettings); } }

    /// <summary>
    /// The threshold is an unsigned wrapper copied without checks, so zero is accepted.
    /// </summary>
    public void AddHermitDotWeaponSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newIncomingDamageAccumulationThreshold) {
        var index = MetaComponentsLookup.HermitDotWeaponSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings));
        component.incomingDamageAccumulationThreshold = newIncomingDamageAccumulationThreshold;
        // Throws if weapon settings are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the threshold.
    /// </summary>
    public void ReplaceHermitDotWeaponSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newIncomingDamageAccumulationThreshold) {
        var index = MetaComponentsLookup.HermitDotWeaponSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings));
        component.incomingDamageAccumulationThreshold = newIncomingDamageAccumulationThreshold;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no weapon settings are attached.
    /// </summary>
    public void RemoveHermitDotWeaponSettings() {
        RemoveComponent(MetaComponentsLookup.HermitDotWeaponSettings);
    }
    /// <summary>
    /// Wraps a MetaId value; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent metaId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent)GetComponent(MetaComponentsLookup.MetaId); } }
    public bool hasMetaId { get { return HasComponent(MetaComponentsLookup.MetaId); } }

    /// <summary>
    /// The MetaId is stored as passed in the value field.
    /// </summary>
    public void AddMetaId(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId newValue) {
        var index = MetaComponentsLookup.MetaId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent));
        component.value = newValue;
        // Throws if an id is already attached, so each entity carries at most one.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the id; a replaced event fires on every call.
    /// </summary>
    public void ReplaceMetaId(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId newValue) {
        var index = MetaComponentsLookup.MetaId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaIdComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no id is attached.
    /// </summary>
    public void RemoveMetaId() {
        RemoveComponent(MetaComponentsLookup.MetaId);
    }
    /// <summary>
    /// Uses the same MetaId type as metaId but its own slot, so an entity can carry both its own id
    /// and a parent id.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent metaParentId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent)GetComponent(MetaComponentsLookup.MetaParentId); } }
    public bool hasMetaParentId { get { return HasComponent(MetaComponentsLookup.MetaParentId); } }

    /// <summary>
    /// Nothing here checks that the parent id differs from the entity's own id.
    /// </summary>
    public void AddMetaParentId(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId newValue) {
        var index = MetaComponentsLookup.MetaParentId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent));
        component.value = newValue;
        // Throws if a parent id is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the parent id.
    /// </summary>
    public void ReplaceMetaParentId(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaId newValue) {
        var index = MetaComponentsLookup.MetaParentId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaParentIdComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no parent id is attached.
    /// </summary>
    public void RemoveMetaParentId() {
        RemoveComponent(MetaComponentsLookup.MetaParentId);
    }
    /// <summary>
    /// Holds the parent as a string, unlike metaParentId which holds a MetaId; the two slots are
    /// set independently.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent metaPartOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)GetComponent(MetaComponentsLookup.MetaPartOf); } }
    public bool hasMetaPartOf { get { return HasComponent(MetaComponentsLookup.MetaPartOf); } }

    /// <summary>
    /// The string is stored by reference without checks, so null or an empty id is accepted.
    /// </summary>
    public void AddMetaPartOf(string newParentMetaId) {
        var index = MetaComponentsLookup.MetaPartOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        // Throws if a part-of component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the parent string.
    /// </summary>
    public void ReplaceMetaPartOf(string newParentMetaId) {
        var index = MetaComponentsLookup.MetaPartOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent));
        component.parentMetaId = newParentMetaId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no part-of component is attached.
    /// </summary>
    public void RemoveMetaPartOf() {
        RemoveComponent(MetaComponentsLookup.MetaPartOf);
    }
    /// <summary>
    /// A GameObject together with a resource request handle for it; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent metaRoot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent)GetComponent(MetaComponentsLookup.MetaRoot); } }
    public bool hasMetaRoot { get { return HasComponent(MetaComponentsLookup.MetaRoot); } }

    /// <summary>
    /// Both references are stored as passed; nothing here checks that the handle refers to the
    /// given GameObject.
    /// </summary>
    public void AddMetaRoot(UnityEngine.GameObject newSource, Services.ResourcesStorageService.IResourcesRequestHandle<UnityEngine.GameObject> newHolder) {
        var index = MetaComponentsLookup.MetaRoot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent));
        component.source = newSource;
        component.holder = newHolder;
        // Throws if a root component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Swapping in a new root leaves the previous handle untouched, and the previous component goes
    /// back to the pool, so any release of that handle has to happen before this call while it is
    /// still readable.
    /// </summary>
    public void ReplaceMetaRoot(UnityEngine.GameObject newSource, Services.ResourcesStorageService.IResourcesRequestHandle<UnityEngine.GameObject> newHolder) {
        var index = MetaComponentsLookup.MetaRoot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRootComponent));
        component.source = newSource;
        component.holder = newHolder;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removal only detaches and pools the component; nothing here acts on the holder handle, so
    /// any release of it must happen beforehand.
    /// </summary>
    public void RemoveMetaRoot() {
        RemoveComponent(MetaComponentsLookup.MetaRoot);
    }
    /// <summary>
    /// Wraps one MetaSourceLink; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent metaSourceLink { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)GetComponent(MetaComponentsLookup.MetaSourceLink); } }
    public bool hasMetaSourceLink { get { return HasComponent(MetaComponentsLookup.MetaSourceLink); } }

    /// <summary>
    /// The link is stored as passed in the link field.
    /// </summary>
    public void AddMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink) {
        var index = MetaComponentsLookup.MetaSourceLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent));
        component.link = newLink;
        // Throws if a source link is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the link; the previous instance is recycled.
    /// </summary>
    public void ReplaceMetaSourceLink(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLink newLink) {
        var index = MetaComponentsLookup.MetaSourceLink;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent));
        component.link = newLink;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no source link is attached.
    /// </summary>
    public void RemoveMetaSourceLink() {
        RemoveComponent(MetaComponentsLookup.MetaSourceLink);
    }
    /// <summary>
    /// Cooldown time, stack size, delay and a sequential flag; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent multipleCooldownDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)GetComponent(MetaComponentsLookup.MultipleCooldownDescription); } }
    public bool hasMultipleCooldownDescription { get { return HasComponent(MetaComponentsLookup.MultipleCooldownDescription); } }

    /// <summary>
    /// Stack size is a signed IntField, so zero or negative sizes are stored as readily as positive
    /// ones.
    /// </summary>
    public void AddMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential) {
        var index = MetaComponentsLookup.MultipleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        // Throws if a multiple cooldown description is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all four values.
    /// </summary>
    public void ReplaceMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential) {
        var index = MetaComponentsLookup.MultipleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no multiple cooldown description is attached.
    /// </summary>
    public void RemoveMultipleCooldownDescription() {
        RemoveComponent(MetaComponentsLookup.MultipleCooldownDescription);
    }
    /// <summary>
    /// The property and the component's string field share the name, so the text is read as
    /// name.name; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent name { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)GetComponent(MetaComponentsLookup.Name); } }
    public bool hasName { get { return HasComponent(MetaComponentsLookup.Name); } }

    /// <summary>
    /// The string is stored by reference without checks.
    /// </summary>
    public void AddName(string newName) {
        var index = MetaComponentsLookup.Name;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent));
        component.name = newName;
        // Throws if a name is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the name; a replaced event fires even for identical text.
    /// </summary>
    public void ReplaceName(string newName) {
        var index = MetaComponentsLookup.Name;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent));
        component.name = newName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no name is attached.
    /// </summary>
    public void RemoveName() {
        RemoveComponent(MetaComponentsLookup.Name);
    }
    /// <summary>
    /// A single Vector3; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent position { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)GetComponent(MetaComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(MetaComponentsLookup.Position); } }

    /// <summary>
    /// The position struct is copied, so later changes to the caller's vector do not move the
    /// entity.
    /// </summary>
    public void AddPosition(UnityEngine.Vector3 newValue) {
        var index = MetaComponentsLookup.Position;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent));
        component.value = newValue;
        // Throws if a position is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Every update must go through here to be seen by replaced-event listeners; each call raises
    /// one, even for an unchanged position.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector3 newValue) {
        var index = MetaComponentsLookup.Position;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no position is attached.
    /// </summary>
    public void RemovePosition() {
        RemoveComponent(MetaComponentsLookup.Position);
    }
    /// <summary>
    /// Four replication sets named Public, Private, Init and Interpolation; reading when absent
    /// throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent replication { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)GetComponent(MetaComponentsLookup.Replication); } }
    public bool hasReplication { get { return HasComponent(MetaComponentsLookup.Replication); } }

    /// <summary>
    /// The four sets are copied into fields named with capitals, in the same order as the
    /// parameters.
    /// </summary>
    public void AddReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = MetaComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        // Throws if a replication component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all four sets together.
    /// </summary>
    public void ReplaceReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = MetaComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no replication component is attached.
    /// </summary>
    public void RemoveReplication() {
        RemoveComponent(MetaComponentsLookup.Replication);
    }
    /// <summary>
    /// A uint held in a field named Value; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent replicationId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)GetComponent(MetaComponentsLookup.ReplicationId); } }
    public bool hasReplicationId { get { return HasComponent(MetaComponentsLookup.ReplicationId); } }

    /// <summary>
    /// Stored as passed; uniqueness across entities is not checked here.
    /// </summary>
    public void AddReplicationId(uint newValue) {
        var index = MetaComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        // Throws if an id is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the id.
    /// </summary>
    public void ReplaceReplicationId(uint newValue) {
        var index = MetaComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no replication id is attached.
    /// </summary>
    public void RemoveReplicationId() {
        RemoveComponent(MetaComponentsLookup.ReplicationId);
    }
    /// <summary>
    /// Holds a LastSyncId counter; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)GetComponent(MetaComponentsLookup.ReplicationManager); } }
    public bool hasReplicationManager { get { return HasComponent(MetaComponentsLookup.ReplicationManager); } }

    /// <summary>
    /// The counter is a uint stored as given; nothing here increments it or guards against
    /// wrap-around.
    /// </summary>
    public void AddReplicationManager(uint newLastSyncId) {
        var index = MetaComponentsLookup.ReplicationManager;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent));
        component.LastSyncId = newLastSyncId;
        // Throws if a manager component is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Updating the counter goes through a full replace, so each new value allocates or pops an
    /// instance and raises a replaced event.
    /// </summary>
    public void ReplaceReplicationManager(uint newLastSyncId) {
        var index = MetaComponentsLookup.ReplicationManager;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent));
        component.LastSyncId = newLastSyncId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no manager component is attached.
    /// </summary>
    public void RemoveReplicationManager() {
        RemoveComponent(MetaComponentsLookup.ReplicationManager);
    }

    /// <summary>
    /// Shared fallback for the reset marker when its pool is empty; several entities may hold this
    /// one object.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent.ResetBeaconsGlobalEventComponent resetBeaconsGlobalEventComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent.ResetBeaconsGlobalEventComponent();

    /// <summary>
    /// Bool view of a data-less marker; true attaches it, false detaches it.
    /// </summary>
    public bool isResetBeaconsGlobalEvent {
        get { return HasComponent(MetaComponentsLookup.ResetBeaconsGlobalEvent); }
        set {
            // No-op when the requested state already holds, so setting true on an entity that
            // already has the marker does not throw.
            if (value != isResetBeaconsGlobalEvent) {
                var index = MetaComponentsLookup.ResetBeaconsGlobalEvent;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Pooled instance first, static one otherwise; for example with Count 0 the
                    // static instance is attached and the pool stays empty.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : resetBeaconsGlobalEventComponent;

                    AddComponent(index, component);
                } else {
                    // The detached instance enters this slot's pool for reuse by the next true
                    // write.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// A single cooldown time; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent simpleCooldownDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent)GetComponent(MetaComponentsLookup.SimpleCooldownDescription); } }
    public bool hasSimpleCooldownDescription { get { return HasComponent(MetaComponentsLookup.SimpleCooldownDescription); } }

    /// <summary>
    /// The FloatField is stored as passed; zero and negative times are not rejected.
    /// </summary>
    public void AddSimpleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime) {
        var index = MetaComponentsLookup.SimpleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        // Throws if a simple cooldown description is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the cooldown time.
    /// </summary>
    public void ReplaceSimpleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime) {
        var index = MetaComponentsLookup.SimpleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no simple cooldown description is attached.
    /// </summary>
    public void RemoveSimpleCooldownDescription() {
        RemoveComponent(MetaComponentsLookup.SimpleCooldownDescription);
    }
    /// <summary>
    /// A single delay value; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent spawnDelayRequired { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent)GetComponent(MetaComponentsLookup.SpawnDelayRequired); } }
    public bool hasSpawnDelayRequired { get { return HasComponent(MetaComponentsLookup.SpawnDelayRequired); } }

    /// <summary>
    /// The delay wrapper is stored as passed in the value field.
    /// </summary>
    public void AddSpawnDelayRequired(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newValue) {
        var index = MetaComponentsLookup.SpawnDelayRequired;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent));
        component.value = newValue;
        // Throws if a spawn delay is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the delay.
    /// </summary>
    public void ReplaceSpawnDelayRequired(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newValue) {
        var index = MetaComponentsLookup.SpawnDelayRequired;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no spawn delay is attached.
    /// </summary>
    public void RemoveSpawnDelayRequired() {
        RemoveComponent(MetaComponentsLookup.SpawnDelayRequired);
    }
    /// <summary>
    /// A single uint; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent spawnPoint { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent)GetComponent(MetaComponentsLookup.SpawnPoint); } }
    public bool hasSpawnPoint { get { return HasComponent(MetaComponentsLookup.SpawnPoint); } }

    /// <summary>
    /// Stored as passed; zero is accepted like any other value.
    /// </summary>
    public void AddSpawnPoint(uint newValue) {
        var index = MetaComponentsLookup.SpawnPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent));
        component.value = newValue;
        // Throws if a spawn point is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the value.
    /// </summary>
    public void ReplaceSpawnPoint(uint newValue) {
        var index = MetaComponentsLookup.SpawnPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no spawn point is attached.
    /// </summary>
    public void RemoveSpawnPoint() {
        RemoveComponent(MetaComponentsLookup.SpawnPoint);
    }
    /// <summary>
    /// Seven targeting, healing and cooldown values; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent swarmAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)GetComponent(MetaComponentsLookup.SwarmAbility); } }
    public bool hasSwarmAbility { get { return HasComponent(MetaComponentsLookup.SwarmAbility); } }

    /// <summary>
    /// Both an absolute and a percent heal amount are stored; nothing here decides between them or
    /// checks that targetingRadiusSqr is non-negative.
    /// </summary>
    public void AddSwarmAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingRadiusSqr, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newRestoreHealthAbsolute, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownPerTarget) {
        var index = MetaComponentsLookup.SwarmAbility;
        // A pooled instance may carry another swarm configuration; all seven fields are
        // overwritten below.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.targetingRadiusSqr = newTargetingRadiusSqr;
        component.targetingHeight = newTargetingHeight;
        component.restoreHealthAbsolute = newRestoreHealthAbsolute;
        component.restoreHealthPercent = newRestoreHealthPercent;
        component.restoreHealthDelay = newRestoreHealthDelay;
        component.cooldownPerTarget = newCooldownPerTarget;
        // Throws if a swarm ability is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same seven values; adds or swaps in one call.
    /// </summary>
    public void ReplaceSwarmAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingRadiusSqr, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newRestoreHealthAbsolute, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownPerTarget) {
        var index = MetaComponentsLookup.SwarmAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.targetingRadiusSqr = newTargetingRadiusSqr;
        component.targetingHeight = newTargetingHeight;
        component.restoreHealthAbsolute = newRestoreHealthAbsolute;
        component.restoreHealthPercent = newRestoreHealthPercent;
        component.restoreHealthDelay = newRestoreHealthDelay;
        component.cooldownPerTarget = newCooldownPerTarget;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no swarm ability is attached.
    /// </summary>
    public void RemoveSwarmAbility() {
        RemoveComponent(MetaComponentsLookup.SwarmAbility);
    }
    /// <summary>
    /// A single Team value; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent team { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)GetComponent(MetaComponentsLookup.Team); } }
    public bool hasTeam { get { return HasComponent(MetaComponentsLookup.Team); } }

    /// <summary>
    /// The team is stored as passed in the value field.
    /// </summary>
    public void AddTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = MetaComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        // Throws if a team is already attached, so changing sides needs the replace variant.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the team; listeners see a replaced event for every call.
    /// </summary>
    public void ReplaceTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = MetaComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no team is attached.
    /// </summary>
    public void RemoveTeam() {
        RemoveComponent(MetaComponentsLookup.Team);
    }
    /// <summary>
    /// Separate cooldown times for enabling and disabling; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent toggleCooldownDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)GetComponent(MetaComponentsLookup.ToggleCooldownDescription); } }
    public bool hasToggleCooldownDescription { get { return HasComponent(MetaComponentsLookup.ToggleCooldownDescription); } }

    /// <summary>
    /// The two times are stored independently and may differ; neither is checked.
    /// </summary>
    public void AddToggleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnEnable, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnDisable) {
        var index = MetaComponentsLookup.ToggleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent));
        component.cooldownTimeOnEnable = newCooldownTimeOnEnable;
        component.cooldownTimeOnDisable = newCooldownTimeOnDisable;
        // Throws if a toggle cooldown description is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps both times together.
    /// </summary>
    public void ReplaceToggleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnEnable, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnDisable) {
        var index = MetaComponentsLookup.ToggleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent));
        component.cooldownTimeOnEnable = newCooldownTimeOnEnable;
        component.cooldownTimeOnDisable = newCooldownTimeOnDisable;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no toggle cooldown description is attached.
    /// </summary>
    public void RemoveToggleCooldownDescription() {
        RemoveComponent(MetaComponentsLookup.ToggleCooldownDescription);
    }
    /// <summary>
    /// Duration, damage reduction and radius; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent transportModeAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)GetComponent(MetaComponentsLookup.TransportModeAbility); } }
    public bool hasTransportModeAbility { get { return HasComponent(MetaComponentsLookup.TransportModeAbility); } }

    /// <summary>
    /// Damage reduction is stored as passed; no range such as zero to one is enforced here.
    /// </summary>
    public void AddTransportModeAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageReduction, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRadius) {
        var index = MetaComponentsLookup.TransportModeAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent));
        component.duration = newDuration;
        component.damageReduction = newDamageReduction;
        component.radius = newRadius;
        // Throws if a transport mode ability is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all three values.
    /// </summary>
    public void ReplaceTransportModeAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageReduction, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRadius) {
        var index = MetaComponentsLookup.TransportModeAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent));
        component.duration = newDuration;
        component.damageReduction = newDamageReduction;
        component.radius = newRadius;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no transport mode ability is attached.
    /// </summary>
    public void RemoveTransportModeAbility() {
        RemoveComponent(MetaComponentsLookup.TransportModeAbility);
    }
    /// <summary>
    /// Duration and cooldown; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent ultraShieldAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)GetComponent(MetaComponentsLookup.UltraShieldAbility); } }
    public bool hasUltraShieldAbility { get { return HasComponent(MetaComponentsLookup.UltraShieldAbility); } }

    /// <summary>
    /// Both wrappers are stored as passed, with no check that the cooldown exceeds the duration.
    /// </summary>
    public void AddUltraShieldAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown) {
        var index = MetaComponentsLookup.UltraShieldAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        // Throws if an ultra shield ability is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps both values.
    /// </summary>
    public void ReplaceUltraShieldAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown) {
        var index = MetaComponentsLookup.UltraShieldAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no ultra shield ability is attached.
    /// </summary>
    public void RemoveUltraShieldAbility() {
        RemoveComponent(MetaComponentsLookup.UltraShieldAbility);
    }
    /// <summary>
    /// Weapon id, damage and an optional target count; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent weaponMetaDefinitions { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)GetComponent(MetaComponentsLookup.WeaponMetaDefinitions); } }
    public bool hasWeaponMetaDefinitions { get { return HasComponent(MetaComponentsLookup.WeaponMetaDefinitions); } }

    /// <summary>
    /// The optional target count is a Maybe&lt;int&gt;, while weaponMultipleTargets keeps a plain
    /// int in its own slot; nothing here keeps the two in step.
    /// </summary>
    public void AddWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, int newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets) {
        var index = MetaComponentsLookup.WeaponMetaDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent));
        component.weaponId = newWeaponId;
        component.damage = newDamage;
        component.multipleTargets = newMultipleTargets;
        // Throws if weapon definitions are already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps all three values.
    /// </summary>
    public void ReplaceWeaponMetaDefinitions(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponId, int newDamage, Talvitec.Meta.Engine.Core.Commons.Maybe<int> newMultipleTargets) {
        var index = MetaComponentsLookup.WeaponMetaDefinitions;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent));
        component.weaponId = newWeaponId;
        component.damage = newDamage;
        component.multipleTargets = newMultipleTargets;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no weapon definitions are attached.
    /// </summary>
    public void RemoveWeaponMetaDefinitions() {
        RemoveComponent(MetaComponentsLookup.WeaponMetaDefinitions);
    }
    /// <summary>
    /// A single target count; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent weaponMultipleTargets { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)GetComponent(MetaComponentsLookup.WeaponMultipleTargets); } }
    public bool hasWeaponMultipleTargets { get { return HasComponent(MetaComponentsLookup.WeaponMultipleTargets); } }

    /// <summary>
    /// The count is a signed int stored as passed, so zero or negative counts are accepted.
    /// </summary>
    public void AddWeaponMultipleTargets(int newTargetsCount) {
        var index = MetaComponentsLookup.WeaponMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent));
        component.targetsCount = newTargetsCount;
        // Throws if a target count is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the count.
    /// </summary>
    public void ReplaceWeaponMultipleTargets(int newTargetsCount) {
        var index = MetaComponentsLookup.WeaponMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent));
        component.targetsCount = newTargetsCount;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no target count is attached.
    /// </summary>
    public void RemoveWeaponMultipleTargets() {
        RemoveComponent(MetaComponentsLookup.WeaponMultipleTargets);
    }
    /// <summary>
    /// Slot and level wrappers; reading when absent throws.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent weaponPredefinedMeta { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent)GetComponent(MetaComponentsLookup.WeaponPredefinedMeta); } }
    public bool hasWeaponPredefinedMeta { get { return HasComponent(MetaComponentsLookup.WeaponPredefinedMeta); } }

    /// <summary>
    /// Both are signed IntField wrappers copied without range checks.
    /// </summary>
    public void AddWeaponPredefinedMeta(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newSlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newLevel) {
        var index = MetaComponentsLookup.WeaponPredefinedMeta;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent));
        component.slot = newSlot;
        component.level = newLevel;
        // Throws if predefined weapon data is already attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps slot and level together; the previous instance is recycled.
    /// </summary>
    public void ReplaceWeaponPredefinedMeta(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newSlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newLevel) {
        var index = MetaComponentsLookup.WeaponPredefinedMeta;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponPredefinedMetaComponent));
        component.slot = newSlot;
        component.level = newLevel;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no predefined weapon data is attached; on success the instance returns to this
    /// slot's pool.
    /// </summary>
    public void RemoveWeaponPredefinedMeta() {
        RemoveComponent(MetaComponentsLookup.WeaponPredefinedMeta);
    }
}
