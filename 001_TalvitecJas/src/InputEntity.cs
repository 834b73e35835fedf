/*
 * Typed accessors on the Input context's entity for six input components, each reached by its
 * fixed slot in InputComponentsLookup. Two are flags with no data, toggled through a bool property
 * that adds or removes the component. The other four carry fields and get a getter, a has check,
 * and Add, Replace and Remove methods. Add and Replace take an instance from the slot's component
 * pool through CreateComponent, overwrite every field, then attach it, so a pooled instance never
 * carries old values. Callers must check the has property or flag before Add, Remove or reading,
 * since Entitas throws when a component is added twice, or read or removed while absent.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Runtime.CompilerServices;

public sealed class InputEntity : Entitas.Entity {

    /// <summary>
    /// Shared fallback instance for the flag. It has no fields and so holds no per-entity state,
    /// which lets every entity without a pooled instance point at this one object.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats.CheatStartGameInputEvent cheatStartGameInputEventComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats.CheatStartGameInputEvent();

    public bool isCheatStartGameInputEvent {
        get { return HasComponent(InputComponentsLookup.CheatStartGameInputEvent); }
        set {
            // Acting only on a change keeps a repeated set from calling AddComponent on a present
            // flag or RemoveComponent on an absent one, both of which throw.
            if (value != isCheatStartGameInputEvent) {
                var index = InputComponentsLookup.CheatStartGameInputEvent;
                if (value) {
                    // Prefer an instance returned to this slot's pool by an earlier removal. The
                    // static instance is used only when the pool is empty, for example on the
                    // first set.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : cheatStartGameInputEventComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Casts the stored component back to its type. Reading it while
    /// hasSpawnCharacterFromDropTeamSlotEvent is false throws inside GetComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent spawnCharacterFromDropTeamSlotEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent)GetComponent(InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent); } }
    public bool hasSpawnCharacterFromDropTeamSlotEvent { get { return HasComponent(InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent); } }

    /// <summary>
    /// Attaches a new slot and spawn-point pair. The entity must not already hold this component;
    /// otherwise use ReplaceSpawnCharacterFromDropTeamSlotEvent.
    /// </summary>
    public void AddSpawnCharacterFromDropTeamSlotEvent(int newSlotNumber, int newSpawnPointNumber) {
        var index = InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent;
        // CreateComponent returns a pooled instance when one exists, so both fields are assigned
        // before the component is attached.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent));
        component.slotNumber = newSlotNumber;
        component.spawnPointNumber = newSpawnPointNumber;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a fresh instance instead of editing the attached one. ReplaceComponent swaps it in
    /// and fires the replaced event, and adds it when none is attached.
    /// </summary>
    public void ReplaceSpawnCharacterFromDropTeamSlotEvent(int newSlotNumber, int newSpawnPointNumber) {
        var index = InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent));
        component.slotNumber = newSlotNumber;
        component.spawnPointNumber = newSpawnPointNumber;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if the component is absent. The removed instance goes back to the slot pool for the
    /// next Add or Replace.
    /// </summary>
    public void RemoveSpawnCharacterFromDropTeamSlotEvent() {
        RemoveComponent(InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent);
    }

    /// <summary>
    /// Same shared fallback as the cheat flag, used for TutorialFinishRequest when its pool is
    /// empty.
    /// </summary>
    static readonly Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialFinishRequestComponent tutorialFinishRequestComponent = new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialFinishRequestComponent();

    public bool isTutorialFinishRequest {
        get { return HasComponent(InputComponentsLookup.TutorialFinishRequest); }
        set {
            // Same change guard as isCheatStartGameInputEvent: setting true twice adds the flag
            // only once.
            if (value != isTutorialFinishRequest) {
                var index = InputComponentsLookup.TutorialFinishRequest;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : tutorialFinishRequestComponent;
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent updatePlayerAbilityInputEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent)GetComponent(InputComponentsLookup.UpdatePlayerAbilityInputEvent); } }
    public bool hasUpdatePlayerAbilityInputEvent { get { return HasComponent(InputComponentsLookup.UpdatePlayerAbilityInputEvent); } }

    /// <summary>
    /// Stores the ability value on a pooled or new component and attaches it. Throws if one is
    /// already present.
    /// </summary>
    public void AddUpdatePlayerAbilityInputEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.AbilityInputEvent newAbility) {
        var index = InputComponentsLookup.UpdatePlayerAbilityInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent));
        component.Ability = newAbility;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace form for ability input. Unlike AddUpdatePlayerAbilityInputEvent, it works whether or
    /// not the component is present.
    /// </summary>
    public void ReplaceUpdatePlayerAbilityInputEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.AbilityInputEvent newAbility) {
        var index = InputComponentsLookup.UpdatePlayerAbilityInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent));
        component.Ability = newAbility;
        ReplaceComponent(index, component);
    }

    public void RemoveUpdatePlayerAbilityInputEvent() {
        RemoveComponent(InputComponentsLookup.UpdatePlayerAbilityInputEvent);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent updatePlayerInputEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent)GetComponent(InputComponentsLookup.UpdatePlayerInputEvent); } }
    public bool hasUpdatePlayerInputEvent { get { return HasComponent(InputComponentsLookup.UpdatePlayerInputEvent); } }

    /// <summary>
    /// Records one player input sample: two axes (Move, Look) and seven bools. All nine are written
    /// because a pooled instance would otherwise keep its last values, such as a stale Fire = true.
    /// </summary>
    public void AddUpdatePlayerInputEvent(UnityEngine.Vector2 newMove, UnityEngine.Vector2 newLook, bool newFire, bool newReload, bool newSwitchTargetLockMode, bool newNextTarget, bool newPreviousTarget, bool newAbility, bool newLookTouched) {
        var index = InputComponentsLookup.UpdatePlayerInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent));
        component.Move = newMove;
        component.Look = newLook;
        component.Fire = newFire;
        component.Reload = newReload;
        component.SwitchTargetLockMode = newSwitchTargetLockMode;
        component.NextTarget = newNextTarget;
        component.PreviousTarget = newPreviousTarget;
        component.Ability = newAbility;
        component.LookTouched = newLookTouched;
        AddComponent(index, component);
    }

    /// <summary>
    /// Makes the same nine assignments as AddUpdatePlayerInputEvent. Arguments must follow the
    /// field order Move, Look, Fire, Reload, SwitchTargetLockMode, NextTarget, PreviousTarget,
    /// Ability, LookTouched, because the bools are positional and a swapped pair would still
    /// compile.
    /// </summary>
    public void ReplaceUpdatePlayerInputEvent(UnityEngine.Vector2 newMove, UnityEngine.Vector2 newLook, bool newFire, bool newReload, bool newSwitchTargetLockMode, bool newNextTarget, bool newPreviousTarget, bool newAbility, bool newLookTouched) {
        var index = InputComponentsLookup.UpdatePlayerInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent));
        component.Move = newMove;
        component.Look = newLook;
        component.Fire = newFire;
        component.Reload = newReload;
        component.SwitchTargetLockMode = newSwitchTargetLockMode;
        component.NextTarget = newNextTarget;
        component.PreviousTarget = newPreviousTarget;
        component.Ability = newAbility;
        component.LookTouched = newLookTouched;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if absent, so callers check hasUpdatePlayerInputEvent first.
    /// </summary>
    public void RemoveUpdatePlayerInputEvent() {
        RemoveComponent(InputComponentsLookup.UpdatePlayerInputEvent);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent updatePlayerPetalsInputEvent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent)GetComponent(InputComponentsLookup.UpdatePlayerPetalsInputEvent); } }
    public bool hasUpdatePlayerPetalsInputEvent { get { return HasComponent(InputComponentsLookup.UpdatePlayerPetalsInputEvent); } }

    /// <summary>
    /// Stores the switched-weapons value. Throws if the entity already has this component.
    /// </summary>
    public void AddUpdatePlayerPetalsInputEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SwitchedWeaponsInputsEvent newSwitchedWeapons) {
        var index = InputComponentsLookup.UpdatePlayerPetalsInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent));
        component.SwitchedWeapons = newSwitchedWeapons;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a new instance holding newSwitchedWeapons, and adds it when absent.
    /// </summary>
    public void ReplaceUpdatePlayerPetalsInputEvent(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SwitchedWeaponsInputsEvent newSwitchedWeapons) {
        var index = InputComponentsLookup.UpdatePlayerPetalsInputEvent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent));
        component.SwitchedWeapons = newSwitchedWeapons;
        ReplaceComponent(index, component);
    }

    public void RemoveUpdatePlayerPetalsInputEvent() {
        RemoveComponent(InputComponentsLookup.UpdatePlayerPetalsInputEvent);
    }
}
