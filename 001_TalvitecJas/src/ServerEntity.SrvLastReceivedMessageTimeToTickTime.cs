public sealed partial class ServerEntity : Entitas.Entity {

    /// <summary>
    /// Takes a fresh or pooled component from CreateComponent, sets Value, then passes it to
    /// ReplaceComponent. In Entitas, ReplaceComponent adds the component if the entity lacks it.
    /// Otherwise it swaps in the new instance and returns the old one to the pool. Either way the
    /// matching entity event fires, so reactive systems see the new time.
    /// </summary>
    public void ReplaceSrvLastReceivedMessageTime(System.TimeSpan newValue) {
        var index = ServerComponentsLookup.SrvLastReceivedMessageTime;
        // CreateComponent can return an instance that was pooled after an earlier removal, so a
        // field left unassigned could keep its old value. Here only Value is set before attaching.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvLastReceivedMessageTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvLastReceivedMessageTimeComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas RemoveComponent throws when the entity does not hold this component. Only call it on
    /// an entity known to have it; the removed instance goes back to the pool for later
    /// CreateComponent calls.
    /// </summary>
    public void RemoveSrvLastReceivedMessageTime() {
        RemoveComponent(ServerComponentsLookup.SrvLastReceivedMessageTime);
    }

    /// <summary>
    /// Casts whatever is stored at the SrvOverwriteDamage index. Entitas GetComponent throws for an
    /// absent index, so read this only after hasSrvOverwriteDamage returns true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent srvOverwriteDamage { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent)GetComponent(ServerComponentsLookup.SrvOverwriteDamage); } }

    /// <summary>
    /// A plain index lookup with no allocation. It is the guard to use before reading
    /// srvOverwriteDamage or calling RemoveSrvOverwriteDamage.
    /// </summary>
    public bool hasSrvOverwriteDamage {
        get {
            return HasComponent(ServerComponentsLookup.SrvOverwriteDamage);
        }
    }

    /// <summary>
    /// Uses AddComponent, which throws if the entity already has this component. To change an
    /// existing value, call ReplaceSrvOverwriteDamage instead. For example, an entity holding 50
    /// that gets Replace(75) ends with 75, while Add(75) on it would throw.
    /// </summary>
    public void AddSrvOverwriteDamage(uint newValue) {
        var index = ServerComponentsLookup.SrvOverwriteDamage;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not the component is present, so it suits both first assignment and
    /// updates. The uint parameter rules out negative values at the call site.
    /// </summary>
    public void ReplaceSrvOverwriteDamage(uint newValue) {
        var index = ServerComponentsLookup.SrvOverwriteDamage;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if absent; check hasSrvOverwriteDamage first when the caller is not sure the
    /// component is attached.
    /// </summary>
    public void RemoveSrvOverwriteDamage() {
        RemoveComponent(ServerComponentsLookup.SrvOverwriteDamage);
    }

    /// <summary>
    /// Same access rule as the other component getters: valid only while hasSrvPlayerIdentity is
    /// true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent srvPlayerIdentity { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent)GetComponent(ServerComponentsLookup.SrvPlayerIdentity); } }

    public bool hasSrvPlayerIdentity {
        get {
            return HasComponent(ServerComponentsLookup.SrvPlayerIdentity);
        }
    }

    /// <summary>
    /// Stores the given PlayerId in Value and attaches it with AddComponent. A second Add on the
    /// same entity throws rather than overwriting the first identity.
    /// </summary>
    public void AddSrvPlayerIdentity(Talvitec.Jas.Shared.Model.PlayerId newValue) {
        var index = ServerComponentsLookup.SrvPlayerIdentity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the identity in place. Listeners for this component index see a replace event, not
    /// an add, if the entity already had one.
    /// </summary>
    public void ReplaceSrvPlayerIdentity(Talvitec.Jas.Shared.Model.PlayerId newValue) {
        var index = ServerComponentsLookup.SrvPlayerIdentity;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveSrvPlayerIdentity() {
        RemoveComponent(ServerComponentsLookup.SrvPlayerIdentity);
    }

    /// <summary>
    /// Returns the SubAbility component; call it only when hasSubAbility is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent subAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent)GetComponent(ServerComponentsLookup.SubAbility); } }

    public bool hasSubAbility {
        get {
            return HasComponent(ServerComponentsLookup.SubAbility);
        }
    }

    /// <summary>
    /// The slot number arrives as a UintField rather than a bare uint, and the component keeps that
    /// field value as given. Attaching uses AddComponent, so it fails if the entity already has a
    /// SubAbility.
    /// </summary>
    public void AddSubAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSlotNumber) {
        var index = ServerComponentsLookup.SubAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent));
        component.slotNumber = newSlotNumber;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same field assignment as AddSubAbility, but safe to call repeatedly. Each call attaches a
    /// new or pooled instance and releases the previous one to the pool.
    /// </summary>
    public void ReplaceSubAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newSlotNumber) {
        var index = ServerComponentsLookup.SubAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent));
        component.slotNumber = newSlotNumber;
        ReplaceComponent(index, component);
    }

    public void RemoveSubAbility() {
        RemoveComponent(ServerComponentsLookup.SubAbility);
    }

    /// <summary>
    /// Read only after hasSupportPerkDescription confirms presence.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent supportPerkDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent)GetComponent(ServerComponentsLookup.SupportPerkDescription); } }

    public bool hasSupportPerkDescription {
        get {
            return HasComponent(ServerComponentsLookup.SupportPerkDescription);
        }
    }

    /// <summary>
    /// Both parameters are float, and regenerationOnStack comes first. Swapping the two arguments
    /// at a call site still compiles, so the order must be checked by eye. The pair is written
    /// together, so the component never holds one new and one stale value after this call.
    /// </summary>
    public void AddSupportPerkDescription(float newRegenerationOnStack, float newRegeneration) {
        var index = ServerComponentsLookup.SupportPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent));
        component.regenerationOnStack = newRegenerationOnStack;
        component.regeneration = newRegeneration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites both regeneration values in one step through ReplaceComponent. There is no way
    /// here to change one value alone, so callers that want to keep the other must pass its current
    /// value back in.
    /// </summary>
    public void ReplaceSupportPerkDescription(float newRegenerationOnStack, float newRegeneration) {
        var index = ServerComponentsLookup.SupportPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent));
        component.regenerationOnStack = newRegenerationOnStack;
        component.regeneration = newRegeneration;
        ReplaceComponent(index, component);
    }

    public void RemoveSupportPerkDescription() {
        RemoveComponent(ServerComponentsLookup.SupportPerkDescription);
    }

    /// <summary>
    /// A flag component with no data: the getter is true exactly when the SwarmAbilityBlocked index
    /// is occupied.
    /// </summary>
    public bool isSwarmAbilityBlocked {
        get {
            return HasComponent(ServerComponentsLookup.SwarmAbilityBlocked);
        }
        set {
            // Setting the current value again does nothing. Without this check, setting true twice
            // would hit AddComponent's duplicate exception, and setting false twice would hit
            // RemoveComponent's missing-component exception.
            if (value != isSwarmAbilityBlocked) {
                var index = ServerComponentsLookup.SwarmAbilityBlocked;
                if (value) {
                    // Reuses a pooled instance when one exists. Otherwise it attaches
                    // swarmAbilityBlockedComponent, since a flag carries no fields that could
                    // differ between instances.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : swarmAbilityBlockedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Read only when hasSwarmAbility is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent swarmAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)GetComponent(ServerComponentsLookup.SwarmAbility); } }

    public bool hasSwarmAbility {
        get {
            return HasComponent(ServerComponentsLookup.SwarmAbility);
        }
    }

    /// <summary>
    /// Seven positional arguments, six of them FloatField and one IntField. Any two FloatFields can
    /// be swapped at a call site without a compile error, so keep the order: activation delay,
    /// targeting radius squared, targeting height, absolute restore, percent restore, restore
    /// delay, cooldown per target. The values are stored unchanged; nothing here squares the
    /// radius.
    /// </summary>
    public void AddSwarmAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingRadiusSqr, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newRestoreHealthAbsolute, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownPerTarget) {
        var index = ServerComponentsLookup.SwarmAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.targetingRadiusSqr = newTargetingRadiusSqr;
        component.targetingHeight = newTargetingHeight;
        component.restoreHealthAbsolute = newRestoreHealthAbsolute;
        component.restoreHealthPercent = newRestoreHealthPercent;
        component.restoreHealthDelay = newRestoreHealthDelay;
        component.cooldownPerTarget = newCooldownPerTarget;
        AddComponent(index, component);
    }

    /// <summary>
    /// Rewrites all seven fields at once through ReplaceComponent. To change a single setting, read
    /// swarmAbility first and pass its other values back in unchanged.
    /// </summary>
    public void ReplaceSwarmAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingRadiusSqr, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newRestoreHealthAbsolute, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownPerTarget) {
        var index = ServerComponentsLookup.SwarmAbility;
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

    public void RemoveSwarmAbility() {
        RemoveComponent(ServerComponentsLookup.SwarmAbility);
    }

    /// <summary>
    /// Valid only while hasSwarmAbilityReference is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent swarmAbilityReference { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent)GetComponent(ServerComponentsLookup.SwarmAbilityReference); } }

    public bool hasSwarmAbilityReference {
        get {
            return HasComponent(ServerComponentsLookup.SwarmAbilityReference);
        }
    }

    /// <summary>
    /// Stores the CcgEntityId of a swarm ability entity. Nothing here checks that the id belongs to
    /// an existing entity, so a stale id is stored as readily as a live one.
    /// </summary>
    public void AddSwarmAbilityReference(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmAbilityId) {
        var index = ServerComponentsLookup.SwarmAbilityReference;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent));
        component.swarmAbilityId = newSwarmAbilityId;
        AddComponent(index, component);
    }

    public void ReplaceSwarmAbilityReference(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmAbilityId) {
        var index = ServerComponentsLookup.SwarmAbilityReference;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent));
        component.swarmAbilityId = newSwarmAbilityId;
        ReplaceComponent(index, component);
    }

    public void RemoveSwarmAbilityReference() {
        RemoveComponent(ServerComponentsLookup.SwarmAbilityReference);
    }

    /// <summary>
    /// Read only when hasSwarmServerState is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent swarmServerState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent)GetComponent(ServerComponentsLookup.SwarmServerState); } }

    public bool hasSwarmServerState {
        get {
            return HasComponent(ServerComponentsLookup.SwarmServerState);
        }
    }

    /// <summary>
    /// The dictionary reference is stored as is, so the component and the caller share one
    /// dictionary instance. Later changes by either side are visible to the other, and reactive
    /// systems are not notified of such in-place edits the way they are by Replace.
    /// </summary>
    public void AddSwarmServerState(float newStartTime, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId, int> newWaitWeaponShooting) {
        var index = ServerComponentsLookup.SwarmServerState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent));
        component.startTime = newStartTime;
        component.waitWeaponShooting = newWaitWeaponShooting;
        AddComponent(index, component);
    }

    /// <summary>
    /// Passing the same dictionary instance again still goes through ReplaceComponent. That lets
    /// listeners observe a change after the dictionary was edited in place, though the reference
    /// itself is unchanged.
    /// </summary>
    public void ReplaceSwarmServerState(float newStartTime, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.CcgEntityId, int> newWaitWeaponShooting) {
        var index = ServerComponentsLookup.SwarmServerState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent));
        component.startTime = newStartTime;
        component.waitWeaponShooting = newWaitWeaponShooting;
        ReplaceComponent(index, component);
    }

    public void RemoveSwarmServerState() {
        RemoveComponent(ServerComponentsLookup.SwarmServerState);
    }

    /// <summary>
    /// Flag component; true means the SwarmShootDelay index is occupied.
    /// </summary>
    public bool isSwarmShootDelay {
        get {
            return HasComponent(ServerComponentsLookup.SwarmShootDelay);
        }
        set {
            // The comparison guard turns repeated sets into no-ops and keeps Add and Remove from
            // throwing. Pool reuse follows the same pattern as isSwarmAbilityBlocked.
            if (value != isSwarmShootDelay) {
                var index = ServerComponentsLookup.SwarmShootDelay;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : swarmShootDelayComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Read only when hasSwarmWeapon is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent swarmWeapon { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent)GetComponent(ServerComponentsLookup.SwarmWeapon); } }

    public bool hasSwarmWeapon {
        get {
            return HasComponent(ServerComponentsLookup.SwarmWeapon);
        }
    }

    /// <summary>
    /// Has the same field name and type as SwarmAbilityReference but lives at a separate index.
    /// Adding one does not add or satisfy the other.
    /// </summary>
    public void AddSwarmWeapon(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmAbilityId) {
        var index = ServerComponentsLookup.SwarmWeapon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent));
        component.swarmAbilityId = newSwarmAbilityId;
        AddComponent(index, component);
    }

    public void ReplaceSwarmWeapon(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmAbilityId) {
        var index = ServerComponentsLookup.SwarmWeapon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent));
        component.swarmAbilityId = newSwarmAbilityId;
        ReplaceComponent(index, component);
    }

    public void RemoveSwarmWeapon() {
        RemoveComponent(ServerComponentsLookup.SwarmWeapon);
    }

    /// <summary>
    /// Valid only while hasSystemTime is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent systemTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)GetComponent(ServerComponentsLookup.SystemTime); } }

    public bool hasSystemTime {
        get {
            return HasComponent(ServerComponentsLookup.SystemTime);
        }
    }

    /// <summary>
    /// Frame is a uint, and Total and Delta are both floats, so swapping the last two arguments
    /// compiles silently. The three values are stored as given, with no check that they agree with
    /// each other.
    /// </summary>
    public void AddSystemTime(uint newFrame, float newTotal, float newDelta) {
        var index = ServerComponentsLookup.SystemTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent));
        component.Frame = newFrame;
        component.Total = newTotal;
        component.Delta = newDelta;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces frame, total and delta in one call, so readers never see a mix of old and new time
    /// values on this component.
    /// </summary>
    public void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta) {
        var index = ServerComponentsLookup.SystemTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent));
        component.Frame = newFrame;
        component.Total = newTotal;
        component.Delta = newDelta;
        ReplaceComponent(index, component);
    }

    public void RemoveSystemTime() {
        RemoveComponent(ServerComponentsLookup.SystemTime);
    }

    /// <summary>
    /// Flag component set on entities marked as targeted by a boss; presence of the index is the
    /// whole state.
    /// </summary>
    public bool isTargetedByBoss {
        get {
            return HasComponent(ServerComponentsLookup.TargetedByBoss);
        }
        set {
            // Guarded like the other flags, so setting true on an already flagged entity, or false
            // on an unflagged one, has no effect and raises no event.
            if (value != isTargetedByBoss) {
                var index = ServerComponentsLookup.TargetedByBoss;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : targetedByBossComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Read only when hasTdmGameState is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent tdmGameState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent)GetComponent(ServerComponentsLookup.TdmGameState); } }

    public bool hasTdmGameState {
        get {
            return HasComponent(ServerComponentsLookup.TdmGameState);
        }
    }

    /// <summary>
    /// Team A points come first. Both are int, so the order at call sites is not checked by the
    /// compiler, and negative values are accepted as given.
    /// </summary>
    public void AddTdmGameState(int newTeamAPoints, int newTeamBPoints) {
        var index = ServerComponentsLookup.TdmGameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent));
        component.teamAPoints = newTeamAPoints;
        component.teamBPoints = newTeamBPoints;
        AddComponent(index, component);
    }

    /// <summary>
    /// To add a point to one team, pass the other team's current score back unchanged. For example,
    /// scores 3 and 5 with team A scoring become Replace(4, 5).
    /// </summary>
    public void ReplaceTdmGameState(int newTeamAPoints, int newTeamBPoints) {
        var index = ServerComponentsLookup.TdmGameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent));
        component.teamAPoints = newTeamAPoints;
        component.teamBPoints = newTeamBPoints;
        ReplaceComponent(index, component);
    }

    public void RemoveTdmGameState() {
        RemoveComponent(ServerComponentsLookup.TdmGameState);
    }

    /// <summary>
    /// Read only when hasTeam is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent team { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)GetComponent(ServerComponentsLookup.Team); } }

    public bool hasTeam {
        get {
            return HasComponent(ServerComponentsLookup.Team);
        }
    }

    /// <summary>
    /// Attaches the team with AddComponent. Moving an entity between teams needs ReplaceTeam, since
    /// a second Add throws.
    /// </summary>
    public void AddTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = ServerComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = ServerComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveTeam() {
        RemoveComponent(ServerComponentsLookup.Team);
    }

    /// <summary>
    /// Read only when hasTeamsGameFinish is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent teamsGameFinish { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent)GetComponent(ServerComponentsLookup.TeamsGameFinish); } }

    public bool hasTeamsGameFinish {
        get {
            return HasComponent(ServerComponentsLookup.TeamsGameFinish);
        }
    }

    /// <summary>
    /// Records the winning Team value. Whether the entity already held a result decides between
    /// this call, which throws on duplicates, and ReplaceTeamsGameFinish.
    /// </summary>
    public void AddTeamsGameFinish(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newWinnerTeam) {
        var index = ServerComponentsLookup.TeamsGameFinish;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent));
        component.winnerTeam = newWinnerTeam;
        AddComponent(index, component);
    }

    /// <summary>
    /// Changes the recorded winner through ReplaceComponent. Listeners see it as a replace if a
    /// result was already attached.
    /// </summary>
    public void ReplaceTeamsGameFinish(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newWinnerTeam) {
        var index = ServerComponentsLookup.TeamsGameFinish;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent));
        component.winnerTeam = newWinnerTeam;
        ReplaceComponent(index, component);
    }

    public void RemoveTeamsGameFinish() {
        RemoveComponent(ServerComponentsLookup.TeamsGameFinish);
    }

    /// <summary>
    /// Casts the component stored at the TickTime index; valid only after hasTickTime returns true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent tickTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent)GetComponent(ServerComponentsLookup.TickTime); } }

    /// <summary>
    /// Index lookup used to guard tickTime reads, which would otherwise throw on an entity without
    /// the component.
    /// </summary>
    public bool hasTickTime {
        get {
            return HasComponent(ServerComponentsLookup.TickTime);
        }
    }
}
