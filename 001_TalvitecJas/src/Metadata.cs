/*
 * Defines the Events context: its fixed component slots, their names and types, cached matchers,
 * and the context class built from them. EventsComponentsLookup gives each of twenty event
 * components an index. componentNames and componentTypes must list those components in the same
 * order, because the context info reads all three side by side by index. EventsMatcher builds one
 * single-component AllOf matcher per slot on first use and keeps it in a static field, so each
 * later read returns that same object. EventsContext passes the count, names and types to the base
 * Entitas context, which sizes its per-entity component storage from TotalComponents.
 */
using System;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Runtime.CompilerServices;
using ContextAttribute = Entitas.CodeGeneration.Attributes.ContextAttribute;

/// <summary>
/// Static access point for matchers over EventsEntity. It holds one cached matcher per component
/// slot, plus pass-through AllOf and AnyOf builders for combinations.
/// </summary>
public sealed class EventsMatcher
{
    /// <summary>
    /// Backing caches. Each is null until its property is first read, and after that it holds the
    /// built matcher for the rest of the process.
    /// </summary>
    static Entitas.IMatcher<EventsEntity> _matcherActivatedEvent;
    static Entitas.IMatcher<EventsEntity> _matcherBossDamagedRewardEvent;
    static Entitas.IMatcher<EventsEntity> _matcherBossDefeatedEvent;
    static Entitas.IMatcher<EventsEntity> _matcherControlledCharacterStateRoleEnter;
    static Entitas.IMatcher<EventsEntity> _matcherControlledCharacterStateRoleExit;
    static Entitas.IMatcher<EventsEntity> _matcherDamageDoneEvent;
    static Entitas.IMatcher<EventsEntity> _matcherDoTweenAoeShakeImpulse;
    static Entitas.IMatcher<EventsEntity> _matcherEnterGameState;
    static Entitas.IMatcher<EventsEntity> _matcherExitGameState;
    static Entitas.IMatcher<EventsEntity> _matcherHealthRegenEvent;
    static Entitas.IMatcher<EventsEntity> _matcherKillEvent;
    static Entitas.IMatcher<EventsEntity> _matcherNotAvailableCharactersStateRoleEnter;
    static Entitas.IMatcher<EventsEntity> _matcherNotAvailableCharactersStateRoleExit;
    static Entitas.IMatcher<EventsEntity> _matcherPlayerJoinedEvent;
    static Entitas.IMatcher<EventsEntity> _matcherRpc;
    static Entitas.IMatcher<EventsEntity> _matcherSelectSpawnCharacterStateRoleEnter;
    static Entitas.IMatcher<EventsEntity> _matcherSelectSpawnCharacterStateRoleExit;
    static Entitas.IMatcher<EventsEntity> _matcherTutorialMessage;
    static Entitas.IMatcher<EventsEntity> _matcherWeaponShootEvent;
    static Entitas.IMatcher<EventsEntity> _matcherWeaponSpawnRequest;

    /// <summary>
    /// Matches entities that have slot 0, ActivatedEvent. The null check builds the matcher only on
    /// the first read; every later read returns the cached object.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> ActivatedEvent {
        get {
            if (_matcherActivatedEvent == null) {
                // AllOf returns an interface type. The cast to the concrete Matcher is needed to
                // set componentNames, which the interface does not expose.
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.ActivatedEvent);
                // With names attached, the matcher's ToString prints AllOf(ActivatedEvent) instead
                // of the bare index AllOf(0).
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherActivatedEvent = matcher;
            }

            // Returns the cached object, so callers comparing matchers by reference see the same
            // instance each time.
            return _matcherActivatedEvent;
        }
    }

    /// <summary>
    /// Slot 1, built once in the same way as ActivatedEvent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> BossDamagedRewardEvent {
        get {
            if (_matcherBossDamagedRewardEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.BossDamagedRewardEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherBossDamagedRewardEvent = matcher;
            }

            return _matcherBossDamagedRewardEvent;
        }
    }

    /// <summary>
    /// Slot 3. The properties are in alphabetical order, so they do not follow the index order in
    /// EventsComponentsLookup.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> BossDefeatedEvent {
        get {
            if (_matcherBossDefeatedEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.BossDefeatedEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherBossDefeatedEvent = matcher;
            }

            return _matcherBossDefeatedEvent;
        }
    }

    /// <summary>
    /// Slot 10, the enter event for the controlled-character role state.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> ControlledCharacterStateRoleEnter {
        get {
            if (_matcherControlledCharacterStateRoleEnter == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.ControlledCharacterStateRoleEnter);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherControlledCharacterStateRoleEnter = matcher;
            }

            return _matcherControlledCharacterStateRoleEnter;
        }
    }

    /// <summary>
    /// Slot 11, the exit counterpart of slot 10.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> ControlledCharacterStateRoleExit {
        get {
            if (_matcherControlledCharacterStateRoleExit == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.ControlledCharacterStateRoleExit);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherControlledCharacterStateRoleExit = matcher;
            }

            return _matcherControlledCharacterStateRoleExit;
        }
    }

    /// <summary>
    /// Slot 4, DamageDoneEvent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> DamageDoneEvent {
        get {
            if (_matcherDamageDoneEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.DamageDoneEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherDamageDoneEvent = matcher;
            }

            return _matcherDamageDoneEvent;
        }
    }

    /// <summary>
    /// Slot 2. It comes after DamageDoneEvent alphabetically but is indexed before it.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> DoTweenAoeShakeImpulse {
        get {
            if (_matcherDoTweenAoeShakeImpulse == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.DoTweenAoeShakeImpulse);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherDoTweenAoeShakeImpulse = matcher;
            }

            return _matcherDoTweenAoeShakeImpulse;
        }
    }

    /// <summary>
    /// Slot 6, entering a game state; paired with ExitGameState at slot 7.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> EnterGameState {
        get {
            if (_matcherEnterGameState == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.EnterGameState);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherEnterGameState = matcher;
            }

            return _matcherEnterGameState;
        }
    }

    /// <summary>
    /// Slot 7, built the same way as the EnterGameState matcher.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> ExitGameState {
        get {
            if (_matcherExitGameState == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.ExitGameState);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherExitGameState = matcher;
            }

            return _matcherExitGameState;
        }
    }

    /// <summary>
    /// Slot 8, health regeneration.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> HealthRegenEvent {
        get {
            if (_matcherHealthRegenEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.HealthRegenEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherHealthRegenEvent = matcher;
            }

            return _matcherHealthRegenEvent;
        }
    }

    /// <summary>
    /// Slot 5, KillEventComponent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> KillEvent {
        get {
            if (_matcherKillEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.KillEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherKillEvent = matcher;
            }

            return _matcherKillEvent;
        }
    }

    /// <summary>
    /// Slot 12, paired with the exit matcher at slot 13.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> NotAvailableCharactersStateRoleEnter {
        get {
            if (_matcherNotAvailableCharactersStateRoleEnter == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.NotAvailableCharactersStateRoleEnter);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherNotAvailableCharactersStateRoleEnter = matcher;
            }

            return _matcherNotAvailableCharactersStateRoleEnter;
        }
    }

    /// <summary>
    /// Slot 13, the exit counterpart of slot 12.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> NotAvailableCharactersStateRoleExit {
        get {
            if (_matcherNotAvailableCharactersStateRoleExit == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.NotAvailableCharactersStateRoleExit);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherNotAvailableCharactersStateRoleExit = matcher;
            }

            return _matcherNotAvailableCharactersStateRoleExit;
        }
    }

    /// <summary>
    /// Slot 9, PlayerJoinedEventComponent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> PlayerJoinedEvent {
        get {
            if (_matcherPlayerJoinedEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.PlayerJoinedEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherPlayerJoinedEvent = matcher;
            }

            return _matcherPlayerJoinedEvent;
        }
    }

    /// <summary>
    /// Slot 16, RpcComponent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> Rpc {
        get {
            if (_matcherRpc == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.Rpc);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherRpc = matcher;
            }

            return _matcherRpc;
        }
    }

    /// <summary>
    /// Slot 14, select-spawn-character enter.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> SelectSpawnCharacterStateRoleEnter {
        get {
            if (_matcherSelectSpawnCharacterStateRoleEnter == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.SelectSpawnCharacterStateRoleEnter);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherSelectSpawnCharacterStateRoleEnter = matcher;
            }

            return _matcherSelectSpawnCharacterStateRoleEnter;
        }
    }

    /// <summary>
    /// Slot 15, the exit counterpart of slot 14.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> SelectSpawnCharacterStateRoleExit {
        get {
            if (_matcherSelectSpawnCharacterStateRoleExit == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.SelectSpawnCharacterStateRoleExit);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherSelectSpawnCharacterStateRoleExit = matcher;
            }

            return _matcherSelectSpawnCharacterStateRoleExit;
        }
    }

    /// <summary>
    /// Slot 17, TutorialMessageComponent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> TutorialMessage {
        get {
            if (_matcherTutorialMessage == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.TutorialMessage);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherTutorialMessage = matcher;
            }

            return _matcherTutorialMessage;
        }
    }

    /// <summary>
    /// Slot 18, WeaponShootEventComponent.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> WeaponShootEvent {
        get {
            if (_matcherWeaponShootEvent == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.WeaponShootEvent);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherWeaponShootEvent = matcher;
            }

            return _matcherWeaponShootEvent;
        }
    }

    /// <summary>
    /// Slot 19, the last index; TotalComponents is one past it.
    /// </summary>
    public static Entitas.IMatcher<EventsEntity> WeaponSpawnRequest {
        get {
            if (_matcherWeaponSpawnRequest == null) {
                var matcher = (Entitas.Matcher<EventsEntity>)Entitas.Matcher<EventsEntity>.AllOf(EventsComponentsLookup.WeaponSpawnRequest);
                matcher.componentNames = EventsComponentsLookup.componentNames;
                _matcherWeaponSpawnRequest = matcher;
            }

            return _matcherWeaponSpawnRequest;
        }
    }

    /// <summary>
    /// Builds a fresh, uncached matcher that requires every listed index, with no component names
    /// attached. For example, AllOf(EventsComponentsLookup.KillEvent,
    /// EventsComponentsLookup.DamageDoneEvent) matches only entities holding both slot 5 and slot
    /// 4.
    /// </summary>
    public static Entitas.IAllOfMatcher<EventsEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<EventsEntity>.AllOf(indices);
    }

    /// <summary>
    /// Merges existing matchers, such as the cached properties above, into one that requires all
    /// their indices. Entitas requires each given matcher to cover exactly one index, which every
    /// cached property here does.
    /// </summary>
    public static Entitas.IAllOfMatcher<EventsEntity> AllOf(params Entitas.IMatcher<EventsEntity>[] matchers) {
        return Entitas.Matcher<EventsEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Matches entities holding at least one of the listed indices. As with AllOf, a new matcher is
    /// built on every call.
    /// </summary>
    public static Entitas.IAnyOfMatcher<EventsEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<EventsEntity>.AnyOf(indices);
    }

    /// <summary>
    /// AnyOf over matchers. For example, AnyOf(EnterGameState, ExitGameState) matches an entity
    /// holding slot 6, slot 7 or both.
    /// </summary>
    public static Entitas.IAnyOfMatcher<EventsEntity> AnyOf(params Entitas.IMatcher<EventsEntity>[] matchers) {
        return Entitas.Matcher<EventsEntity>.AnyOf(matchers);
    }
}

/// <summary>
/// Context marker attribute. Components tagged with it belong to the context named Events, the same
/// name EventsContext passes to ContextInfo.
/// </summary>
public sealed class EventsAttribute : ContextAttribute {

    public EventsAttribute() : base("Events") {
    }
}

/// <summary>
/// Fixed indices for every Events component. The numbers follow the sorted full type names of the
/// component classes (Activation, Bosses, Camera, Damage and so on), not the matcher property
/// order. An index, its name and its type must share the same position in all three tables.
/// </summary>
public static class EventsComponentsLookup {

    public const int ActivatedEvent = 0;
    public const int BossDamagedRewardEvent = 1;
    public const int DoTweenAoeShakeImpulse = 2;
    public const int BossDefeatedEvent = 3;
    public const int DamageDoneEvent = 4;
    public const int KillEvent = 5;
    public const int EnterGameState = 6;
    public const int ExitGameState = 7;
    public const int HealthRegenEvent = 8;
    public const int PlayerJoinedEvent = 9;
    public const int ControlledCharacterStateRoleEnter = 10;
    public const int ControlledCharacterStateRoleExit = 11;
    public const int NotAvailableCharactersStateRoleEnter = 12;
    public const int NotAvailableCharactersStateRoleExit = 13;
    public const int SelectSpawnCharacterStateRoleEnter = 14;
    public const int SelectSpawnCharacterStateRoleExit = 15;
    public const int Rpc = 16;
    public const int TutorialMessage = 17;
    public const int WeaponShootEvent = 18;
    public const int WeaponSpawnRequest = 19;
    /// <summary>
    /// Slot count, one past the highest index 19. The context allocates this many component slots
    /// per entity.
    /// </summary>
    public const int TotalComponents = 20;

    /// <summary>
    /// Display names indexed by slot; for example, componentNames[2] is DoTweenAoeShakeImpulse,
    /// matching the constant 2. Matchers and ContextInfo read these for readable output.
    /// </summary>
    public static readonly string[] componentNames = {
        "ActivatedEvent",
        "BossDamagedRewardEvent",
        "DoTweenAoeShakeImpulse",
        "BossDefeatedEvent",
        "DamageDoneEvent",
        "KillEvent",
        "EnterGameState",
        "ExitGameState",
        "HealthRegenEvent",
        "PlayerJoinedEvent",
        "ControlledCharacterStateRoleEnter",
        "ControlledCharacterStateRoleExit",
        "NotAvailableCharactersStateRoleEnter",
        "NotAvailableCharactersStateRoleExit",
        "SelectSpawnCharacterStateRoleEnter",
        "SelectSpawnCharacterStateRoleExit",
        "Rpc",
        "TutorialMessage",
        "WeaponShootEvent",
        "WeaponSpawnRequest"
    };

    /// <summary>
    /// The concrete component class for each slot, in the same order as the names. For example,
    /// componentTypes[16] is RpcComponent, matching Rpc = 16 and componentNames[16].
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamagedRewardEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.DoTweenAoeShakeImpulseComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.BossDefeatedEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageDoneEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.KillEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.EnterGameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.ExitGameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.PlayerJoinedEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleEnterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleExitComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleEnterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleExitComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleEnterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleExitComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc.RpcComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialMessageComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponSpawnRequestComponent)
    };
}

/// <summary>
/// The Events context, which creates, tracks and groups EventsEntity objects.
/// </summary>
public sealed class EventsContext : Entitas.Context<EventsEntity> {

    /// <summary>
    /// Base arguments in order: twenty component slots, a starting creation index of 0, the context
    /// info with names and types, a factory that gives each entity a SafeAERC reference tracker,
    /// and the factory for new entities, which is used when no retired entity is available for
    /// reuse.
    /// </summary>
    public EventsContext() : base(
        EventsComponentsLookup.TotalComponents,
        0,
        new Entitas.ContextInfo(
            "Events",
            EventsComponentsLookup.componentNames,
            EventsComponentsLookup.componentTypes
        ),
        entity => new Entitas.SafeAERC(entity),
        () => new EventsEntity()
    )
    {
    }
}
