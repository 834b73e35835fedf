/*
 * Gives this Entitas entity type typed accessors for twenty component slots, numbered 0 to 19,
 * each wrapping the base Entity calls HasComponent, GetComponent, AddComponent, ReplaceComponent
 * and RemoveComponent with a fixed index. Components that carry data get a getter, a has-check and
 * Add, Replace and Remove methods; each of these obtains an instance from CreateComponent, fills
 * its fields from the arguments and hands it to the base entity. Six field-less marker components
 * at indices 10 to 15 are exposed as bool properties instead. Their setters add either a pooled
 * instance or one static instance shared by all entities, and remove the component when set to
 * false. Each accessor touches only its own slot, so the index written in a member must match
 * across all members of one component.
 */
using Entitas;
using System.Collections.Generic;

/// <summary>
/// Sealed subclass of Entitas.Entity. Every member below is a thin wrapper over the base entity's
/// index-based API, so component lifetime, pooling and change notification all come from the base
/// class rather than from this code.
/// </summary>
public sealed class EventsEntity : Entitas.Entity {

    /// <summary>
    /// One instance is shared by every entity that gets this marker. Nothing in this file ever
    /// writes data into it, so there is nothing to differ between holders. It is used only as the
    /// fallback when slot 10's pool is empty.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleEnterComponent controlledCharacterStateRoleEnterComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleEnterComponent();

    /// <summary>
    /// Reads as true when slot 10 is occupied. Writing true or false adds or removes the marker, so
    /// the property is a presence flag rather than a stored value.
    /// </summary>
    public bool isControlledCharacterStateRoleEnter {
        get { return HasComponent(10); }
        set {
            // This guard stops the setter from adding a component that is already present or
            // removing one that is absent, both of which the base Entity rejects with an
            // exception. Setting true twice in a row is therefore a no-op the second time.
            if (value != isControlledCharacterStateRoleEnter) {
                // The local index keeps the pool lookup, the add and the remove on the same slot
                // that the getter checks.
                var index = 10;
                if (value) {
                    // Each component index has its own pool of instances left over from earlier
                    // removals, and reusing one avoids a fresh allocation.
                    var componentPool = GetComponentPool(index);
                    // Example: with one instance waiting in the pool, Count is 1, so that instance
                    // is popped and the pool drops to 0. With an empty pool, the static shared
                    // instance is used instead, so several entities can hold the very same object
                    // at once.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : controlledCharacterStateRoleEnterComponent;

                    // AddComponent stores the instance in slot 10 and lets the base entity raise
                    // its component-added notification.
                    AddComponent(index, component);
                } else {
                    // Removal frees slot 10, and the base entity can push the removed instance
                    // into the slot's pool. This is how the shared static object can later come
                    // back out of Pop.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Shared fallback instance for slot 11, used only when that slot's pool is empty.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleExitComponent controlledCharacterStateRoleExitComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleExitComponent();

    /// <summary>
    /// Same pattern as the enter marker above, but for slot 11. The two markers are independent
    /// slots, so an entity can carry both at once and neither setter touches the other.
    /// </summary>
    public bool isControlledCharacterStateRoleExit {
        get { return HasComponent(11); }
        set {
            if (value != isControlledCharacterStateRoleExit) {
                var index = 11;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : controlledCharacterStateRoleExitComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Casts whatever occupies slot 0 to ActivatedEvent. Check hasActivatedEvent first, since the
    /// base GetComponent throws when the slot is empty.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent activatedEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent)GetComponent(0); } }
    public bool hasActivatedEvent { get { return HasComponent(0); } }

    /// <summary>
    /// Adds a new ActivatedEvent to slot 0 holding the given id. The slot must be empty beforehand,
    /// because AddComponent throws on an entity that already has this component.
    /// </summary>
    public void AddActivatedEvent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newEntityId) {
        var index = 0;
        // CreateComponent hands back a pooled instance for slot 0 when one exists, otherwise a new
        // object of the named type. A pooled instance can still carry values from its previous
        // use, so every field must be written before the add.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent));
        component.entityId = newEntityId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not slot 0 is occupied, because ReplaceComponent adds when the slot is
    /// empty and swaps in the new instance when it is full. Callers that do not know the current
    /// state use this rather than Add.
    /// </summary>
    public void ReplaceActivatedEvent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newEntityId) {
        var index = 0;
        // A separate instance is built instead of editing the current one in place, so the old and
        // new components are distinct objects during the replace.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent));
        component.entityId = newEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears slot 0. The base entity rejects this on an entity without the component, so guard
    /// with hasActivatedEvent where presence is uncertain.
    /// </summary>
    public void RemoveActivatedEvent() {
        RemoveComponent(0);
    }

    /// <summary>
    /// Slot 1 holds a single Team value. Its Add, Replace and Remove follow the same contract as
    /// the slot 0 trio above.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent bossDamagedRewardEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent)GetComponent(1); } }
    public bool hasBossDamagedRewardEvent { get { return HasComponent(1); } }

    /// <summary>
    /// Requires slot 1 to be free. The team is copied into the component's field before the add.
    /// </summary>
    public void AddBossDamagedRewardEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newTeam) {
        var index = 1;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent));
        component.team = newTeam;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this form when slot 1 may already hold a team that should be overwritten.
    /// </summary>
    public void ReplaceBossDamagedRewardEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team newTeam) {
        var index = 1;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent));
        component.team = newTeam;
        ReplaceComponent(index, component);
    }

    public void RemoveBossDamagedRewardEvent() {
        RemoveComponent(1);
    }

    /// <summary>
    /// Member order in this file does not follow slot numbers. This component lives in slot 3, the
    /// one declared after it uses slot 4, and the camera shake declared later uses slot 2.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent bossDefeatedEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent)GetComponent(3); } }
    public bool hasBossDefeatedEvent { get { return HasComponent(3); } }

    /// <summary>
    /// Records the killer as an actor id, not an entity id. Slot 3 must be free before the call.
    /// </summary>
    public void AddBossDefeatedEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newKillerActor) {
        var index = 3;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent));
        component.killerActor = newKillerActor;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites the killer actor in slot 3, or adds the component if it is absent.
    /// </summary>
    public void ReplaceBossDefeatedEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newKillerActor) {
        var index = 3;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent));
        component.killerActor = newKillerActor;
        ReplaceComponent(index, component);
    }

    public void RemoveBossDefeatedEvent() {
        RemoveComponent(3);
    }

    /// <summary>
    /// Slot 4 carries the largest record in this class, with nine fields copied one by one from the
    /// arguments.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent damageDoneEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent)GetComponent(4); } }
    public bool hasDamageDoneEvent { get { return HasComponent(4); } }

    /// <summary>
    /// Arguments map to fields by name and in the same order. Counts, amounts and health are
    /// unsigned, so negative values cannot be passed. Values are stored exactly as given, and
    /// nothing here relates damageAmount to healthBefore or hitsCount.
    /// </summary>
    public void AddDamageDoneEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newSourceActorId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageKind, uint newHitsCount, uint newDamageAmount, bool newIsEffect, uint newHealthBefore, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DamageSourceInfo newSourceInfo) {
        var index = 4;
        // A pooled DamageDoneEvent may still hold the previous event's nine values, which is why
        // every one of them is overwritten below before the add.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent));
        component.sourceActorId = newSourceActorId;
        component.sourceId = newSourceId;
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.hitsCount = newHitsCount;
        component.damageAmount = newDamageAmount;
        component.isEffect = newIsEffect;
        component.healthBefore = newHealthBefore;
        component.sourceInfo = newSourceInfo;
        AddComponent(index, component);
    }

    /// <summary>
    /// Repeats the nine assignments of the add and ends in ReplaceComponent. A change to the field
    /// list has to be made in both methods to keep them in step.
    /// </summary>
    public void ReplaceDamageDoneEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newSourceActorId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageKind newDamageKind, uint newHitsCount, uint newDamageAmount, bool newIsEffect, uint newHealthBefore, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DamageSourceInfo newSourceInfo) {
        var index = 4;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent));
        component.sourceActorId = newSourceActorId;
        component.sourceId = newSourceId;
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.hitsCount = newHitsCount;
        component.damageAmount = newDamageAmount;
        component.isEffect = newIsEffect;
        component.healthBefore = newHealthBefore;
        component.sourceInfo = newSourceInfo;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears slot 4. It throws like the other removers if no DamageDoneEvent is present.
    /// </summary>
    public void RemoveDamageDoneEvent() {
        RemoveComponent(4);
    }

    /// <summary>
    /// Slot 2 holds a shake impulse described by two DoTweenPositionShakeData values, a float
    /// radius and a UnityEngine.Vector3 position.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent doTweenAoeShakeImpulse { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent)GetComponent(2); } }
    public bool hasDoTweenAoeShakeImpulse { get { return HasComponent(2); } }

    /// <summary>
    /// min, max, radius and position are stored as given. Nothing here orders min against max or
    /// checks the sign of the radius.
    /// </summary>
    public void AddDoTweenAoeShakeImpulse(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenPositionShakeData newMin, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenPositionShakeData newMax, float newRadius, UnityEngine.Vector3 newPosition) {
        var index = 2;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent));
        component.min = newMin;
        component.max = newMax;
        component.radius = newRadius;
        component.position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace form for slot 2, with the same four assignments as the add above.
    /// </summary>
    public void ReplaceDoTweenAoeShakeImpulse(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenPositionShakeData newMin, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenPositionShakeData newMax, float newRadius, UnityEngine.Vector3 newPosition) {
        var index = 2;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent));
        component.min = newMin;
        component.max = newMax;
        component.radius = newRadius;
        component.position = newPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveDoTweenAoeShakeImpulse() {
        RemoveComponent(2);
    }

    /// <summary>
    /// Slots 6 and 7 hold the same kind of payload, a GameStates value, in two different component
    /// types. An entity can therefore carry an enter state and an exit state at once.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent enterGameState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent)GetComponent(6); } }
    public bool hasEnterGameState { get { return HasComponent(6); } }

    /// <summary>
    /// Slot 6 must be empty. To change the state on an entity that already has one, use
    /// ReplaceEnterGameState instead.
    /// </summary>
    public void AddEnterGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = 6;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    public void ReplaceEnterGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = 6;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    public void RemoveEnterGameState() {
        RemoveComponent(6);
    }

    /// <summary>
    /// Counterpart of slot 6, kept in slot 7 with its own Add, Replace and Remove.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent exitGameState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent)GetComponent(7); } }
    public bool hasExitGameState { get { return HasComponent(7); } }

    public void AddExitGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = 7;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    public void ReplaceExitGameState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStates newState) {
        var index = 7;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    public void RemoveExitGameState() {
        RemoveComponent(7);
    }

    /// <summary>
    /// Slot 8 pairs an unsigned amount with the character entity id it belongs to.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent healthRegenEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent)GetComponent(8); } }
    public bool hasHealthRegenEvent { get { return HasComponent(8); } }

    /// <summary>
    /// The amount is stored as given, zero included.
    /// </summary>
    public void AddHealthRegenEvent(uint newAmount, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacter) {
        var index = 8;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent));
        component.amount = newAmount;
        component.character = newCharacter;
        AddComponent(index, component);
    }

    public void ReplaceHealthRegenEvent(uint newAmount, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacter) {
        var index = 8;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent));
        component.amount = newAmount;
        component.character = newCharacter;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthRegenEvent() {
        RemoveComponent(8);
    }

    /// <summary>
    /// Slot 5, declared here out of numeric order, records killer and victim actor ids plus the
    /// victim's entity id.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent killEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent)GetComponent(5); } }
    public bool hasKillEvent { get { return HasComponent(5); } }

    /// <summary>
    /// The victim appears twice, as an actor id and as an entity id, while the killer appears only
    /// as an actor. The two id types are separate, so each must be supplied in its own form.
    /// </summary>
    public void AddKillEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newKillerActor, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newVictimActor, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimEntity) {
        var index = 5;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent));
        component.killerActor = newKillerActor;
        component.victimActor = newVictimActor;
        component.victimEntity = newVictimEntity;
        AddComponent(index, component);
    }

    public void ReplaceKillEvent(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newKillerActor, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newVictimActor, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimEntity) {
        var index = 5;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent));
        component.killerActor = newKillerActor;
        component.victimActor = newVictimActor;
        component.victimEntity = newVictimEntity;
        ReplaceComponent(index, component);
    }

    public void RemoveKillEvent() {
        RemoveComponent(5);
    }

    /// <summary>
    /// Shared fallback instance for the marker in slot 12.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleEnterComponent notAvailableCharactersStateRoleEnterComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleEnterComponent();

    /// <summary>
    /// Presence flag over slot 12, with the same guarded add or remove and the same
    /// pool-then-static choice as the slot 10 flag.
    /// </summary>
    public bool isNotAvailableCharactersStateRoleEnter {
        get { return HasComponent(12); }
        set {
            if (value != isNotAvailableCharactersStateRoleEnter) {
                var index = 12;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : notAvailableCharactersStateRoleEnterComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleExitComponent notAvailableCharactersStateRoleExitComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleExitComponent();

    /// <summary>
    /// Slot 13 flag. As with every marker setter, assigning the current value changes nothing and
    /// raises no add or remove.
    /// </summary>
    public bool isNotAvailableCharactersStateRoleExit {
        get { return HasComponent(13); }
        set {
            if (value != isNotAvailableCharactersStateRoleExit) {
                var index = 13;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : notAvailableCharactersStateRoleExitComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Slot 9 records a join: a PlayerId from the shared model, an actor id and a player count.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent playerJoinedEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent)GetComponent(9); } }
    public bool hasPlayerJoinedEvent { get { return HasComponent(9); } }

    /// <summary>
    /// playersCount is a signed int stored exactly as the caller passes it. It is not derived from
    /// anything held by this entity.
    /// </summary>
    public void AddPlayerJoinedEvent(Talvitec.Jas.Shared.Model.PlayerId newPlayerId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newPlayerActorId, int newPlayersCount) {
        var index = 9;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent));
        component.playerId = newPlayerId;
        component.playerActorId = newPlayerActorId;
        component.playersCount = newPlayersCount;
        AddComponent(index, component);
    }

    public void ReplacePlayerJoinedEvent(Talvitec.Jas.Shared.Model.PlayerId newPlayerId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newPlayerActorId, int newPlayersCount) {
        var index = 9;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent));
        component.playerId = newPlayerId;
        component.playerActorId = newPlayerActorId;
        component.playersCount = newPlayersCount;
        ReplaceComponent(index, component);
    }

    public void RemovePlayerJoinedEvent() {
        RemoveComponent(9);
    }

    /// <summary>
    /// Slot 16 wraps one message typed as INetworkMessage.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent rpc { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent)GetComponent(16); } }
    public bool hasRpc { get { return HasComponent(16); } }

    /// <summary>
    /// Only one message fits per entity. Putting a second one on an entity that already has one
    /// requires ReplaceRpc, which drops this component's reference to the first.
    /// </summary>
    public void AddRpc(Talvitec.Jas.Shared.Network.INetworkMessage newMessage) {
        var index = 16;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent));
        component.message = newMessage;
        AddComponent(index, component);
    }

    public void ReplaceRpc(Talvitec.Jas.Shared.Network.INetworkMessage newMessage) {
        var index = 16;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent));
        component.message = newMessage;
        ReplaceComponent(index, component);
    }

    public void RemoveRpc() {
        RemoveComponent(16);
    }

    /// <summary>
    /// Shared fallback for slot 14. The enter and exit markers for this state occupy the
    /// neighbouring slots 14 and 15.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleEnterComponent selectSpawnCharacterStateRoleEnterComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleEnterComponent();

    /// <summary>
    /// Slot 14 flag, following the same guarded add or remove as the other markers.
    /// </summary>
    public bool isSelectSpawnCharacterStateRoleEnter {
        get { return HasComponent(14); }
        set {
            if (value != isSelectSpawnCharacterStateRoleEnter) {
                var index = 14;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : selectSpawnCharacterStateRoleEnterComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleExitComponent selectSpawnCharacterStateRoleExitComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleExitComponent();

    /// <summary>
    /// Slot 15 flag. It is independent of slot 14, so setting one never clears the other.
    /// </summary>
    public bool isSelectSpawnCharacterStateRoleExit {
        get { return HasComponent(15); }
        set {
            if (value != isSelectSpawnCharacterStateRoleExit) {
                var index = 15;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : selectSpawnCharacterStateRoleExitComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Slot 17 holds a single string in messageLocalizationKey.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent tutorialMessage { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent)GetComponent(17); } }
    public bool hasTutorialMessage { get { return HasComponent(17); } }

    /// <summary>
    /// The string is stored as passed, and null or empty values are not filtered here.
    /// </summary>
    public void AddTutorialMessage(string newMessageLocalizationKey) {
        var index = 17;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent));
        component.messageLocalizationKey = newMessageLocalizationKey;
        AddComponent(index, component);
    }

    public void ReplaceTutorialMessage(string newMessageLocalizationKey) {
        var index = 17;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent));
        component.messageLocalizationKey = newMessageLocalizationKey;
        ReplaceComponent(index, component);
    }

    public void RemoveTutorialMessage() {
        RemoveComponent(17);
    }

    /// <summary>
    /// Slot 18 identifies the weapon by its entity id only.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent weaponShootEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent)GetComponent(18); } }
    public bool hasWeaponShootEvent { get { return HasComponent(18); } }

    public void AddWeaponShootEvent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newWeaponId) {
        var index = 18;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent));
        component.weaponId = newWeaponId;
        AddComponent(index, component);
    }

    public void ReplaceWeaponShootEvent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newWeaponId) {
        var index = 18;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent));
        component.weaponId = newWeaponId;
        ReplaceComponent(index, component);
    }

    public void RemoveWeaponShootEvent() {
        RemoveComponent(18);
    }

    /// <summary>
    /// Slot 19 bundles five values: a character entity id, a weapon blueprint id, a character slot,
    /// a weapon level and per-perk levels.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent weaponSpawnRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent)GetComponent(19); } }
    public bool hasWeaponSpawnRequest { get { return HasComponent(19); } }

    /// <summary>
    /// The perks argument is an int-to-int IReadOnlyDictionary, and the component keeps that
    /// reference rather than a copy. If the caller later changes the underlying dictionary, the
    /// stored view changes too.
    /// </summary>
    public void AddWeaponSpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponBlueprintId, int newCharacterSlot, int newWeaponLevel, IReadOnlyDictionary<int, int> newWeaponPerksLevels) {
        var index = 19;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent));
        component.characterId = newCharacterId;
        component.weaponBlueprintId = newWeaponBlueprintId;
        component.characterSlot = newCharacterSlot;
        component.weaponLevel = newWeaponLevel;
        component.weaponPerksLevels = newWeaponPerksLevels;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace form for slot 19. It overwrites all five values, so a partial update still needs the
    /// unchanged values passed again.
    /// </summary>
    public void ReplaceWeaponSpawnRequest(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newWeaponBlueprintId, int newCharacterSlot, int newWeaponLevel, IReadOnlyDictionary<int, int> newWeaponPerksLevels) {
        var index = 19;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent));
        component.characterId = newCharacterId;
        component.weaponBlueprintId = newWeaponBlueprintId;
        component.characterSlot = newCharacterSlot;
        component.weaponLevel = newWeaponLevel;
        component.weaponPerksLevels = newWeaponPerksLevels;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears slot 19, the highest of the twenty slots wrapped by this class.
    /// </summary>
    public void RemoveWeaponSpawnRequest() {
        RemoveComponent(19);
    }
}
