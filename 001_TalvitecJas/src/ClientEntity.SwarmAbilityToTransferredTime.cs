/*
 * Gives ClientEntity typed access to Entitas component slots, each keyed by an index from
 * ClientComponentsLookup. Data components get a typed getter, a has-check, and Add, Replace and
 * Remove methods. These fill an instance obtained from CreateComponent and then attach it. Flag
 * components get a bool property that attaches or detaches a marker instance. Every change goes
 * through the entity's AddComponent, ReplaceComponent or RemoveComponent, so Entitas groups and
 * change events observe it. Add needs an empty slot and Replace accepts either state, so code that
 * may run twice on one entity should use Replace.
 */
using Entitas;

public sealed partial class ClientEntity {
    /// <summary>
    /// Writes all seven swarm ability values in one call and attaches them through
    /// ReplaceComponent. Replace works whether or not the entity already has the component, so it
    /// needs no prior has-check. Values are stored exactly as passed: targetingRadiusSqr is kept as
    /// given and is not squared here.
    /// </summary>
    public void ReplaceSwarmAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingRadiusSqr, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTargetingHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newRestoreHealthAbsolute, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthPercent, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRestoreHealthDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownPerTarget) {
        var index = ClientComponentsLookup.SwarmAbility;
        // CreateComponent can hand back a pooled instance that still holds old values. Writing
        // every parameter below before attaching keeps stale data out of these fields.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.targetingRadiusSqr = newTargetingRadiusSqr;
        component.targetingHeight = newTargetingHeight;
        component.restoreHealthAbsolute = newRestoreHealthAbsolute;
        component.restoreHealthPercent = newRestoreHealthPercent;
        component.restoreHealthDelay = newRestoreHealthDelay;
        component.cooldownPerTarget = newCooldownPerTarget;
        // If a swarm ability was already present, Entitas swaps in this instance, raises the
        // replaced event, and returns the old instance to the pool. Keeping a reference to the old
        // component after this call is therefore unsafe, because it may be reused.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws if the entity has no swarm ability. Check for it first when presence is
    /// uncertain.
    /// </summary>
    public void RemoveSwarmAbility() {
        RemoveComponent(ClientComponentsLookup.SwarmAbility);
    }

    /// <summary>
    /// The typed getter casts whatever GetComponent returns. Entitas GetComponent throws when the
    /// slot is empty, so guard reads with hasSwarmClientInitAbilityRequest.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent swarmClientInitAbilityRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent)GetComponent(ClientComponentsLookup.SwarmClientInitAbilityRequest); } }

    /// <summary>
    /// This is a pure presence check against the lookup index. It reads nothing from the component
    /// itself.
    /// </summary>
    public bool hasSwarmClientInitAbilityRequest { get { return HasComponent(ClientComponentsLookup.SwarmClientInitAbilityRequest); } }

    /// <summary>
    /// Stores the id of the ability entity that this init request refers to. Use Add only for a
    /// fresh request: AddComponent throws if one is already attached.
    /// </summary>
    public void AddSwarmClientInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.SwarmClientInitAbilityRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        // Attaching the component notifies groups that match on this index, so systems that
        // collect these requests see the new entity.
        AddComponent(index, component);
    }

    /// <summary>
    /// Same field write as the Add method, but ReplaceComponent also succeeds when no request
    /// exists yet. Calling it twice with different ids keeps only the second id.
    /// </summary>
    public void ReplaceSwarmClientInitAbilityRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newAbilityEntityId) {
        var index = ClientComponentsLookup.SwarmClientInitAbilityRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent));
        component.abilityEntityId = newAbilityEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing the request returns its instance to the component pool. The removal throws if no
    /// request is attached.
    /// </summary>
    public void RemoveSwarmClientInitAbilityRequest() {
        RemoveComponent(ClientComponentsLookup.SwarmClientInitAbilityRequest);
    }

    /// <summary>
    /// Gives read access to the state component that holds a swarmId. It throws through
    /// GetComponent when hasSwarmClientState is false.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent swarmClientState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent)GetComponent(ClientComponentsLookup.SwarmClientState); } }

    public bool hasSwarmClientState { get { return HasComponent(ClientComponentsLookup.SwarmClientState); } }

    /// <summary>
    /// Attaches the swarm state with the given CcgEntityId. A second Add on the same entity throws,
    /// so repeated updates belong in ReplaceSwarmClientState.
    /// </summary>
    public void AddSwarmClientState(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmId) {
        var index = ClientComponentsLookup.SwarmClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent));
        component.swarmId = newSwarmId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a new swarmId whether or not state exists. The previous instance goes back to the
    /// pool, so any reference to it held elsewhere must not be written to.
    /// </summary>
    public void ReplaceSwarmClientState(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSwarmId) {
        var index = ClientComponentsLookup.SwarmClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent));
        component.swarmId = newSwarmId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Detaches the swarm state. This throws if the entity has none.
    /// </summary>
    public void RemoveSwarmClientState() {
        RemoveComponent(ClientComponentsLookup.SwarmClientState);
    }

    /// <summary>
    /// A flag component carries no data, so presence alone is the value. Reading it is a
    /// HasComponent check, and writing adds or removes the marker.
    /// </summary>
    public bool isSwarmShootDelay {
        get { return HasComponent(ClientComponentsLookup.SwarmShootDelay); }
        set {
            // Setting the current value again does nothing. For example, setting true twice adds
            // the marker once and never reaches AddComponent on a filled slot, which would throw.
            if (value != isSwarmShootDelay) {
                var index = ClientComponentsLookup.SwarmShootDelay;
                if (value) {
                    // A marker that was removed earlier sits in this index's pool and is reused
                    // before anything else.
                    var componentPool = GetComponentPool(index);
                    // With an empty pool the code falls back to the instance named
                    // swarmShootDelayComponent. Because the marker holds no fields, sharing one
                    // instance carries no state between entities.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : swarmShootDelayComponent;
                    // The slot is known to be empty here because of the equality check above, so
                    // AddComponent cannot fail on a duplicate.
                    AddComponent(index, component);
                } else {
                    // The slot is known to be filled here, so RemoveComponent does not hit the
                    // missing-component case.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// This follows the same flag pattern as isSwarmShootDelay, using the SyncPhysics index and the
    /// syncPhysicsComponent fallback instance.
    /// </summary>
    public bool isSyncPhysics {
        get { return HasComponent(ClientComponentsLookup.SyncPhysics); }
        set {
            // For example, with the flag off, setting it true pops a pooled marker or uses the
            // fallback instance, then adds it. Setting it false later removes the marker again.
            if (value != isSyncPhysics) {
                var index = ClientComponentsLookup.SyncPhysics;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : syncPhysicsComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds a frame counter together with total and delta times. Reading it throws unless
    /// hasSystemTime is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent systemTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)GetComponent(ClientComponentsLookup.SystemTime); } }

    public bool hasSystemTime { get { return HasComponent(ClientComponentsLookup.SystemTime); } }

    /// <summary>
    /// Frame is a uint, so it cannot hold negative values. Total and Delta are floats stored
    /// exactly as given, and no relation between them is checked here.
    /// </summary>
    public void AddSystemTime(uint newFrame, float newTotal, float newDelta) {
        var index = ClientComponentsLookup.SystemTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent));
        component.Frame = newFrame;
        component.Total = newTotal;
        component.Delta = newDelta;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this once a time component exists. For example, a call with (11, 1.1, 0.1) after (10,
    /// 1.0, 0.1) swaps in a fresh instance holding the new three values.
    /// </summary>
    public void ReplaceSystemTime(uint newFrame, float newTotal, float newDelta) {
        var index = ClientComponentsLookup.SystemTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent));
        component.Frame = newFrame;
        component.Total = newTotal;
        component.Delta = newDelta;
        ReplaceComponent(index, component);
    }

    public void RemoveSystemTime() {
        RemoveComponent(ClientComponentsLookup.SystemTime);
    }

    /// <summary>
    /// Marker flag on the TargetedByBoss index. Its setter is idempotent and uses the pooled or
    /// shared targetedByBossComponent instance.
    /// </summary>
    public bool isTargetedByBoss {
        get { return HasComponent(ClientComponentsLookup.TargetedByBoss); }
        set {
            // This comparison reads the getter, which means a HasComponent call. The add or remove
            // happens only when the requested state differs.
            if (value != isTargetedByBoss) {
                var index = ClientComponentsLookup.TargetedByBoss;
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
    /// Holds a reference to an ITargetedByBossView. The entity keeps only that reference and does
    /// not own or dispose the view object.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent targetedByBossView { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent)GetComponent(ClientComponentsLookup.TargetedByBossView); } }

    public bool hasTargetedByBossView { get { return HasComponent(ClientComponentsLookup.TargetedByBossView); } }

    /// <summary>
    /// Stores the view reference as passed, null included, because nothing here checks it.
    /// AddComponent throws if a view component is already attached.
    /// </summary>
    public void AddTargetedByBossView(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.ITargetedByBossView newView) {
        var index = ClientComponentsLookup.TargetedByBossView;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent));
        component.view = newView;
        AddComponent(index, component);
    }

    /// <summary>
    /// Points the entity at a different view object. The old component returns to the pool, while
    /// the view it pointed to is left untouched.
    /// </summary>
    public void ReplaceTargetedByBossView(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.ITargetedByBossView newView) {
        var index = ClientComponentsLookup.TargetedByBossView;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent));
        component.view = newView;
        ReplaceComponent(index, component);
    }

    public void RemoveTargetedByBossView() {
        RemoveComponent(ClientComponentsLookup.TargetedByBossView);
    }

    /// <summary>
    /// Holds a Team value in the value field. Read it only after checking hasTeam.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent team { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)GetComponent(ClientComponentsLookup.Team); } }

    public bool hasTeam { get { return HasComponent(ClientComponentsLookup.Team); } }

    /// <summary>
    /// Attaches a team value. Add throws on an entity that already has a team, so reassigning a
    /// team goes through ReplaceTeam.
    /// </summary>
    public void AddTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = ClientComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace raises the replaced event even when the new team equals the old one, since no
    /// comparison happens before ReplaceComponent.
    /// </summary>
    public void ReplaceTeam(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newValue) {
        var index = ClientComponentsLookup.Team;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveTeam() {
        RemoveComponent(ClientComponentsLookup.Team);
    }

    /// <summary>
    /// Holds a time and a duration as floats. These are independent fields, and this code checks no
    /// relation between them.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent tickTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent)GetComponent(ClientComponentsLookup.TickTime); } }

    public bool hasTickTime { get { return HasComponent(ClientComponentsLookup.TickTime); } }

    /// <summary>
    /// Both floats are stored as given. A zero or negative duration is accepted here without any
    /// check.
    /// </summary>
    public void AddTickTime(float newTime, float newDuration) {
        var index = ClientComponentsLookup.TickTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent));
        component.time = newTime;
        component.duration = newDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites both fields on a fresh instance. A caller that wants to change only time must
    /// pass the current duration back in.
    /// </summary>
    public void ReplaceTickTime(float newTime, float newDuration) {
        var index = ClientComponentsLookup.TickTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent));
        component.time = newTime;
        component.duration = newDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveTickTime() {
        RemoveComponent(ClientComponentsLookup.TickTime);
    }

    /// <summary>
    /// Holds an int count. Being a signed int, it can hold negative values if a caller passes them.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent ticks { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent)GetComponent(ClientComponentsLookup.Ticks); } }

    public bool hasTicks { get { return HasComponent(ClientComponentsLookup.Ticks); } }

    /// <summary>
    /// Attaches the count as given. AddComponent throws if the entity already has ticks.
    /// </summary>
    public void AddTicks(int newCount) {
        var index = ClientComponentsLookup.Ticks;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent));
        component.count = newCount;
        AddComponent(index, component);
    }

    /// <summary>
    /// Puts a new count in place. For example, incrementing means reading ticks.count, adding one,
    /// and passing the result here, since nothing in this file updates the stored count in place.
    /// </summary>
    public void ReplaceTicks(int newCount) {
        var index = ClientComponentsLookup.Ticks;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent));
        component.count = newCount;
        ReplaceComponent(index, component);
    }

    public void RemoveTicks() {
        RemoveComponent(ClientComponentsLookup.Ticks);
    }

    /// <summary>
    /// Holds a uint value under the Time index, separate from both the SystemTime and TickTime
    /// components.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent time { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent)GetComponent(ClientComponentsLookup.Time); } }

    public bool hasTime { get { return HasComponent(ClientComponentsLookup.Time); } }

    /// <summary>
    /// The argument is a uint, so negative times cannot be stored. Add throws on a duplicate.
    /// </summary>
    public void AddTime(uint newValue) {
        var index = ClientComponentsLookup.Time;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a fresh instance holding the new uint value. A missing component is added instead.
    /// </summary>
    public void ReplaceTime(uint newValue) {
        var index = ClientComponentsLookup.Time;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveTime() {
        RemoveComponent(ClientComponentsLookup.Time);
    }

    /// <summary>
    /// Holds a seconds float under the TimeSinceLastShot index. Reading it throws if
    /// hasTimeSinceLastShot is false.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot timeSinceLastShot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot)GetComponent(ClientComponentsLookup.TimeSinceLastShot); } }

    public bool hasTimeSinceLastShot { get { return HasComponent(ClientComponentsLookup.TimeSinceLastShot); } }

    /// <summary>
    /// Attaches the elapsed-seconds value as given. No range check is made, so negative values are
    /// stored as they are.
    /// </summary>
    public void AddTimeSinceLastShot(float newSeconds) {
        var index = ClientComponentsLookup.TimeSinceLastShot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each update allocates or pops an instance and raises the replaced event. This stays true
    /// even when the seconds value is unchanged.
    /// </summary>
    public void ReplaceTimeSinceLastShot(float newSeconds) {
        var index = ClientComponentsLookup.TimeSinceLastShot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    public void RemoveTimeSinceLastShot() {
        RemoveComponent(ClientComponentsLookup.TimeSinceLastShot);
    }

    /// <summary>
    /// Holds two floats, timeToExpireOnEnable and timeToExpireOnDisable, that Replace always
    /// updates together.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent toggleCooldown { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent)GetComponent(ClientComponentsLookup.ToggleCooldown); } }

    public bool hasToggleCooldown { get { return HasComponent(ClientComponentsLookup.ToggleCooldown); } }

    /// <summary>
    /// Both values are stored as given. For example, (5, 2) sets timeToExpireOnEnable to 5 and
    /// timeToExpireOnDisable to 2.
    /// </summary>
    public void AddToggleCooldown(float newTimeToExpireOnEnable, float newTimeToExpireOnDisable) {
        var index = ClientComponentsLookup.ToggleCooldown;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent));
        component.timeToExpireOnEnable = newTimeToExpireOnEnable;
        component.timeToExpireOnDisable = newTimeToExpireOnDisable;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both expiry values must be supplied even if only one changes. Otherwise the other is
    /// overwritten with whatever is passed.
    /// </summary>
    public void ReplaceToggleCooldown(float newTimeToExpireOnEnable, float newTimeToExpireOnDisable) {
        var index = ClientComponentsLookup.ToggleCooldown;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent));
        component.timeToExpireOnEnable = newTimeToExpireOnEnable;
        component.timeToExpireOnDisable = newTimeToExpireOnDisable;
        ReplaceComponent(index, component);
    }

    public void RemoveToggleCooldown() {
        RemoveComponent(ClientComponentsLookup.ToggleCooldown);
    }

    /// <summary>
    /// Holds two FloatField values for the enable and disable cooldown times, separate from the
    /// float pair in toggleCooldown.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent toggleCooldownDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)GetComponent(ClientComponentsLookup.ToggleCooldownDescription); } }

    public bool hasToggleCooldownDescription { get { return HasComponent(ClientComponentsLookup.ToggleCooldownDescription); } }

    /// <summary>
    /// Attaches both FloatField values as passed. A second Add on the same entity throws.
    /// </summary>
    public void AddToggleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnEnable, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnDisable) {
        var index = ClientComponentsLookup.ToggleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent));
        component.cooldownTimeOnEnable = newCooldownTimeOnEnable;
        component.cooldownTimeOnDisable = newCooldownTimeOnDisable;
        AddComponent(index, component);
    }

    /// <summary>
    /// Updates both FloatFields at once through ReplaceComponent. This works whether or not the
    /// description is already present.
    /// </summary>
    public void ReplaceToggleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnEnable, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTimeOnDisable) {
        var index = ClientComponentsLookup.ToggleCooldownDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent));
        component.cooldownTimeOnEnable = newCooldownTimeOnEnable;
        component.cooldownTimeOnDisable = newCooldownTimeOnDisable;
        ReplaceComponent(index, component);
    }

    public void RemoveToggleCooldownDescription() {
        RemoveComponent(ClientComponentsLookup.ToggleCooldownDescription);
    }

    /// <summary>
    /// Marker flag on the ToggleCooldownState index. Setting true when the marker is already
    /// present, or false when it is absent, changes nothing.
    /// </summary>
    public bool isToggleCooldownState {
        get { return HasComponent(ClientComponentsLookup.ToggleCooldownState); }
        set {
            if (value != isToggleCooldownState) {
                var index = ClientComponentsLookup.ToggleCooldownState;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // A pooled marker is preferred, and toggleCooldownStateComponent is the
                    // fallback when the pool is empty.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : toggleCooldownStateComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds a UnityEngine Transform together with an ITowerBehavior. The entity keeps references
    /// only and does not own either object.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent tower { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent)GetComponent(ClientComponentsLookup.Tower); } }

    public bool hasTower { get { return HasComponent(ClientComponentsLookup.Tower); } }

    /// <summary>
    /// Stores both references as passed, without null checks. AddComponent throws if a tower is
    /// already attached.
    /// </summary>
    public void AddTower(global::UnityEngine.Transform newTransform, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.ITowerBehavior newBehavior) {
        var index = ClientComponentsLookup.Tower;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent));
        component.transform = newTransform;
        component.behavior = newBehavior;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces both references in one event. Pass the current transform back in if only the
    /// behavior changes.
    /// </summary>
    public void ReplaceTower(global::UnityEngine.Transform newTransform, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.ITowerBehavior newBehavior) {
        var index = ClientComponentsLookup.Tower;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent));
        component.transform = newTransform;
        component.behavior = newBehavior;
        ReplaceComponent(index, component);
    }

    public void RemoveTower() {
        RemoveComponent(ClientComponentsLookup.Tower);
    }

    /// <summary>
    /// Holds a single UnityEngine Quaternion in value. Reading it throws unless hasTowerRotation is
    /// true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent towerRotation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent)GetComponent(ClientComponentsLookup.TowerRotation); } }

    public bool hasTowerRotation { get { return HasComponent(ClientComponentsLookup.TowerRotation); } }

    /// <summary>
    /// The quaternion is stored as given. It is not normalized here.
    /// </summary>
    public void AddTowerRotation(global::UnityEngine.Quaternion newValue) {
        var index = ClientComponentsLookup.TowerRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace raises the replaced event on every call, so updating it each frame triggers the
    /// matching reactive systems each frame.
    /// </summary>
    public void ReplaceTowerRotation(global::UnityEngine.Quaternion newValue) {
        var index = ClientComponentsLookup.TowerRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveTowerRotation() {
        RemoveComponent(ClientComponentsLookup.TowerRotation);
    }

    /// <summary>
    /// Reads the TransferredTime component through a cast. This throws when the slot is empty, so
    /// check hasTransferredTime first.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TransferredTimeComponent transferredTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TransferredTimeComponent)GetComponent(ClientComponentsLookup.TransferredTime); } }

    /// <summary>
    /// Presence check on the TransferredTime index. Guard reads of transferredTime with it.
    /// </summary>
    public bool hasTransferredTime { get { return HasComponent(ClientComponentsLookup.TransferredTime); } }
}
