public sealed partial class ServerEntity {

    /// <summary>
    /// Attaches a ProcessDelay component holding newSeconds. This is for an entity that does not
    /// have one yet, because in Entitas AddComponent refuses a second component at an index that is
    /// already filled. Use ReplaceProcessDelay when a delay may already be attached.
    /// </summary>
    public void AddProcessDelay(float newSeconds) {
        // Every accessor for this component reads and writes through the
        // ServerComponentsLookup.ProcessDelay slot. Using a different constant here would store
        // the component where the has, get and remove members never look.
        var index = ServerComponentsLookup.ProcessDelay;
        // CreateComponent reuses an instance from this index's component pool when one is
        // available, and otherwise constructs the given type. A reused instance still holds
        // whatever it held before, so every field must be written before the component is
        // attached. The cast matches the type passed as the second argument.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent));
        // No range check is made here, so zero, a negative value or NaN is stored unchanged.
        component.seconds = newSeconds;
        // Attaching comes last so that groups and reactive systems, which are notified by the add,
        // see the component already filled in.
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new component rather than editing the attached one in place. Entitas can then raise
    /// a replacement event and return the previous instance to the pool. If the entity has no
    /// ProcessDelay yet, this acts as an add.
    /// </summary>
    public void ReplaceProcessDelay(float newSeconds) {
        var index = ServerComponentsLookup.ProcessDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent));
        component.seconds = newSeconds;
        // With a component already present, observers see a replacement and not an add. Without
        // one, the call falls through to adding it.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas raises an error when asked to remove a component the entity does not hold. Callers
    /// therefore need to know one is attached before calling this.
    /// </summary>
    public void RemoveProcessDelay() {
        RemoveComponent(ServerComponentsLookup.ProcessDelay);
    }

    /// <summary>
    /// Returns the live attached instance, not a copy. Writing its fields directly changes the
    /// entity without raising any replacement event, so reactive systems will not notice the
    /// change. Reading this while hasPuskarAbility is false makes Entitas throw.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent puskarAbility {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent)GetComponent(ServerComponentsLookup.PuskarAbility); }
    }

    /// <summary>
    /// A presence test with no side effects. Check it before reading puskarAbility or calling
    /// RemovePuskarAbility.
    /// </summary>
    public bool hasPuskarAbility {
        get { return HasComponent(ServerComponentsLookup.PuskarAbility); }
    }

    /// <summary>
    /// Most of the thirteen parameters share the FloatField type, so swapping two of them at a call
    /// site compiles silently and stores values in the wrong fields. Only selfDamageAmountPerTick
    /// (UintField) and vfx (StringField) have a different type.
    /// </summary>
    public void AddPuskarAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSelfDamageTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSelfDamageAmountPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActualZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadiusSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newVampiringFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newVfx) {
        var index = ServerComponentsLookup.PuskarAbility;
        // A pooled instance may carry the previous owner's values. All thirteen fields are
        // assigned below so that none of those stale values survive.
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
        // Attached only after the last field is set, so systems reacting to the add never see a
        // half-filled component.
        AddComponent(index, component);
    }

    /// <summary>
    /// Uses the same thirteen assignments as AddPuskarAbility. A field added to the component must
    /// be set in both methods, or a reused pooled instance keeps its old value in that field.
    /// </summary>
    public void ReplacePuskarAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDuration, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSelfDamageTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSelfDamageAmountPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActualZoneRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneRadiusSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newZoneSpeedFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newVampiringFactor, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newVfx) {
        var index = ServerComponentsLookup.PuskarAbility;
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
        // Replaces any attached PuskarAbility with the new instance, or adds it if none is
        // present.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// The entity must currently hold a PuskarAbility component.
    /// </summary>
    public void RemovePuskarAbility() {
        RemoveComponent(ServerComponentsLookup.PuskarAbility);
    }

    /// <summary>
    /// Gives the live RelatedToAbility instance, holding an AbilityId and a BlueprintId. It throws
    /// in Entitas when the component is absent, so check hasRelatedToAbility first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent relatedToAbility {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)GetComponent(ServerComponentsLookup.RelatedToAbility); }
    }

    public bool hasRelatedToAbility {
        get { return HasComponent(ServerComponentsLookup.RelatedToAbility); }
    }

    /// <summary>
    /// Stores the ability id together with a BlueprintId kept in the field characterId. Both values
    /// are stored as passed, with no lookup or check.
    /// </summary>
    public void AddRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.RelatedToAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Sets both fields on a fresh instance and swaps it in, so reactive systems observe the change
    /// as a replacement.
    /// </summary>
    public void ReplaceRelatedToAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.RelatedToAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    public void RemoveRelatedToAbility() {
        RemoveComponent(ServerComponentsLookup.RelatedToAbility);
    }

    /// <summary>
    /// The attached instance is returned directly. Assigning its value field in place raises no
    /// event; use ReplaceReloadsCount so observers see the new count.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent reloadsCount {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)GetComponent(ServerComponentsLookup.ReloadsCount); }
    }

    public bool hasReloadsCount {
        get { return HasComponent(ServerComponentsLookup.ReloadsCount); }
    }

    /// <summary>
    /// The count is a uint, so it holds any whole number from 0 to 4294967295 and cannot be
    /// negative.
    /// </summary>
    public void AddReloadsCount(uint newValue) {
        var index = ServerComponentsLookup.ReloadsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new instance with the given count rather than adjusting the old one. To go from 3
    /// to 4, a caller reads reloadsCount.value and passes 4 here.
    /// </summary>
    public void ReplaceReloadsCount(uint newValue) {
        var index = ServerComponentsLookup.ReloadsCount;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveReloadsCount() {
        RemoveComponent(ServerComponentsLookup.ReloadsCount);
    }

    /// <summary>
    /// The live RepairPerkBoost instance, holding a parent entity id and a float boost. Absent
    /// components make Entitas throw, so test hasRepairPerkBoost first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent repairPerkBoost {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent)GetComponent(ServerComponentsLookup.RepairPerkBoost); }
    }

    public bool hasRepairPerkBoost {
        get { return HasComponent(ServerComponentsLookup.RepairPerkBoost); }
    }

    /// <summary>
    /// Pairs a CcgEntityId stored as parentId with the regeneration boost. Neither is validated
    /// here, so any float, including zero or a negative value, is kept.
    /// </summary>
    public void AddRepairPerkBoost(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentId, float newRegenerationBoost) {
        var index = ServerComponentsLookup.RepairPerkBoost;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent));
        component.parentId = newParentId;
        component.regenerationBoost = newRegenerationBoost;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same two assignments as AddRepairPerkBoost. This also works when no boost is attached yet.
    /// </summary>
    public void ReplaceRepairPerkBoost(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParentId, float newRegenerationBoost) {
        var index = ServerComponentsLookup.RepairPerkBoost;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent));
        component.parentId = newParentId;
        component.regenerationBoost = newRegenerationBoost;
        ReplaceComponent(index, component);
    }

    public void RemoveRepairPerkBoost() {
        RemoveComponent(ServerComponentsLookup.RepairPerkBoost);
    }

    /// <summary>
    /// The live RepairPerkDescription instance with a boost and its duration. Reading it when
    /// absent throws in Entitas.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent repairPerkDescription {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent)GetComponent(ServerComponentsLookup.RepairPerkDescription); }
    }

    public bool hasRepairPerkDescription {
        get { return HasComponent(ServerComponentsLookup.RepairPerkDescription); }
    }

    /// <summary>
    /// Both parameters are floats, so swapping the boost and the duration at a call site still
    /// compiles. The order here is boost first, then duration.
    /// </summary>
    public void AddRepairPerkDescription(float newRegenerationBoost, float newRegenerationBoostDuration) {
        var index = ServerComponentsLookup.RepairPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent));
        component.regenerationBoost = newRegenerationBoost;
        component.regenerationBoostDuration = newRegenerationBoostDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Writes both floats to a fresh instance and replaces any attached description with it.
    /// </summary>
    public void ReplaceRepairPerkDescription(float newRegenerationBoost, float newRegenerationBoostDuration) {
        var index = ServerComponentsLookup.RepairPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent));
        component.regenerationBoost = newRegenerationBoost;
        component.regenerationBoostDuration = newRegenerationBoostDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveRepairPerkDescription() {
        RemoveComponent(ServerComponentsLookup.RepairPerkDescription);
    }

    /// <summary>
    /// The live Replication component with four ReplicationSet fields, named Public, Private, Init
    /// and Interpolation.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent replication {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)GetComponent(ServerComponentsLookup.Replication); }
    }

    public bool hasReplication {
        get { return HasComponent(ServerComponentsLookup.Replication); }
    }

    /// <summary>
    /// All four parameters have the same type, ReplicationSet, so a call site that swaps two of
    /// them compiles without complaint. The order is Public, Private, Init, Interpolation, matching
    /// the assignments below.
    /// </summary>
    public void AddReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = ServerComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        AddComponent(index, component);
    }

    /// <summary>
    /// Takes the same four sets in the same order as AddReplication, writes them to a fresh
    /// instance and swaps it in.
    /// </summary>
    public void ReplaceReplication(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPublic, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newPrivate, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInit, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationSet newInterpolation) {
        var index = ServerComponentsLookup.Replication;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent));
        component.Public = newPublic;
        component.Private = newPrivate;
        component.Init = newInit;
        component.Interpolation = newInterpolation;
        ReplaceComponent(index, component);
    }

    public void RemoveReplication() {
        RemoveComponent(ServerComponentsLookup.Replication);
    }

    /// <summary>
    /// The live ReplicationFps instance. Its value field is a uint.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent replicationFps {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent)GetComponent(ServerComponentsLookup.ReplicationFps); }
    }

    public bool hasReplicationFps {
        get { return HasComponent(ServerComponentsLookup.ReplicationFps); }
    }

    /// <summary>
    /// A uint, so zero is accepted and negative rates cannot be expressed.
    /// </summary>
    public void AddReplicationFps(uint newValue) {
        var index = ServerComponentsLookup.ReplicationFps;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceReplicationFps(uint newValue) {
        var index = ServerComponentsLookup.ReplicationFps;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveReplicationFps() {
        RemoveComponent(ServerComponentsLookup.ReplicationFps);
    }

    /// <summary>
    /// The live ReplicationId instance. Unlike most components here, its field is spelled Value
    /// with a capital V.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent replicationId {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)GetComponent(ServerComponentsLookup.ReplicationId); }
    }

    public bool hasReplicationId {
        get { return HasComponent(ServerComponentsLookup.ReplicationId); }
    }

    /// <summary>
    /// Stores the id as given. Nothing here checks that it is unique among entities.
    /// </summary>
    public void AddReplicationId(uint newValue) {
        var index = ServerComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceReplicationId(uint newValue) {
        var index = ServerComponentsLookup.ReplicationId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveReplicationId() {
        RemoveComponent(ServerComponentsLookup.ReplicationId);
    }

    /// <summary>
    /// The live ReplicationManager instance, exposing LastSyncId.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent replicationManager {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)GetComponent(ServerComponentsLookup.ReplicationManager); }
    }

    public bool hasReplicationManager {
        get { return HasComponent(ServerComponentsLookup.ReplicationManager); }
    }

    /// <summary>
    /// Sets the initial LastSyncId on a new instance and attaches it.
    /// </summary>
    public void AddReplicationManager(uint newLastSyncId) {
        var index = ServerComponentsLookup.ReplicationManager;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent));
        component.LastSyncId = newLastSyncId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Used to move LastSyncId forward. Replacing, rather than editing the live instance, makes the
    /// change visible to reactive systems.
    /// </summary>
    public void ReplaceReplicationManager(uint newLastSyncId) {
        var index = ServerComponentsLookup.ReplicationManager;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent));
        component.LastSyncId = newLastSyncId;
        ReplaceComponent(index, component);
    }

    public void RemoveReplicationManager() {
        RemoveComponent(ServerComponentsLookup.ReplicationManager);
    }

    /// <summary>
    /// A flag component: the entity either has ResetBeaconsGlobalEvent or does not, and no data is
    /// stored. Reading the property tests presence; assigning true attaches the component and
    /// assigning false removes it.
    /// </summary>
    public bool isResetBeaconsGlobalEvent {
        get { return HasComponent(ServerComponentsLookup.ResetBeaconsGlobalEvent); }
        set {
            // Returns early when the requested state already holds. This avoids a second add,
            // which Entitas would reject, and a remove of an absent component, which would throw.
            // For example, assigning true twice attaches once, and the second assignment does
            // nothing.
            if (value != isResetBeaconsGlobalEvent) {
                var index = ServerComponentsLookup.ResetBeaconsGlobalEvent;
                if (value) {
                    // Flag components carry no fields, so any instance will do. A pooled one is
                    // preferred when the pool holds any.
                    var componentPool = GetComponentPool(index);
                    // When the pool is empty, the shared instance resetBeaconsGlobalEventComponent
                    // is attached, so no new object is allocated. Because the instance has no
                    // fields, sharing it between entities stores no per-entity state.
                    Entitas.IComponent component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : resetBeaconsGlobalEventComponent;
                    // Reached only when the flag was absent, thanks to the guard above.
                    AddComponent(index, component);
                } else {
                    // Reached only when the flag was present, so the removal has a component to
                    // take off.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// The live SelfEnergyShield instance. Reading it without the component attached throws in
    /// Entitas, so test hasSelfEnergyShield first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent selfEnergyShield {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent)GetComponent(ServerComponentsLookup.SelfEnergyShield); }
    }

    public bool hasSelfEnergyShield {
        get { return HasComponent(ServerComponentsLookup.SelfEnergyShield); }
    }

    /// <summary>
    /// hitPoints and regenerateHitPointsPerTick are both UintField, and disableOnDamageCooldown and
    /// regenerateTickTime are both FloatField. Swapping either pair at a call site compiles
    /// silently. The order is hit points, damage cooldown, tick time, then points per tick.
    /// </summary>
    public void AddSelfEnergyShield(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDisableOnDamageCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick) {
        var index = ServerComponentsLookup.SelfEnergyShield;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent));
        component.hitPoints = newHitPoints;
        component.disableOnDamageCooldown = newDisableOnDamageCooldown;
        component.regenerateTickTime = newRegenerateTickTime;
        component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
        AddComponent(index, component);
    }

    /// <summary>
    /// Writes the same four fields as AddSelfEnergyShield to a fresh instance and swaps it in. A
    /// field added to the component needs setting in both methods.
    /// </summary>
    public void ReplaceSelfEnergyShield(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDisableOnDamageCooldown, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick) {
        var index = ServerComponentsLookup.SelfEnergyShield;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent));
        component.hitPoints = newHitPoints;
        component.disableOnDamageCooldown = newDisableOnDamageCooldown;
        component.regenerateTickTime = newRegenerateTickTime;
        component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// The entity must currently hold a SelfEnergyShield component.
    /// </summary>
    public void RemoveSelfEnergyShield() {
        RemoveComponent(ServerComponentsLookup.SelfEnergyShield);
    }

    /// <summary>
    /// The live SelfEnergyShieldFactionPerkTriggerDescription instance, with a single float field,
    /// energyShieldBarrier.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldFactionPerkTriggerDescriptionComponent selfEnergyShieldFactionPerkTriggerDescription {
        get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldFactionPerkTriggerDescriptionComponent)GetComponent(ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription); }
    }

    /// <summary>
    /// A presence test for the description component. It has no side effects.
    /// </summary>
    public bool hasSelfEnergyShieldFactionPerkTriggerDescription {
        get { return HasComponent(ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription); }
    }

    /// <summary>
    /// Attaches the description for an entity that lacks one. No Replace or Remove counterpart for
    /// this component appears in this file.
    /// </summary>
    public void AddSelfEnergyShieldFactionPerkTriggerDescription(float newEnergyShieldBarrier) {
        var index = ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldFactionPerkTriggerDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldFactionPerkTriggerDescriptionComponent));
        // The barrier value is stored as given, with no range check, and it is the only field the
        // component's accessors set.
        component.energyShieldBarrier = newEnergyShieldBarrier;
        AddComponent(index, component);
    }
}
