public sealed partial class ClientEntity {
    /// <summary>
    /// Swaps in a new BlockAbilityInputOf value in four steps: take the slot index from
    /// ClientComponentsLookup, get an instance from CreateComponent for that index and type, set
    /// blockedEntityId, then pass it to ReplaceComponent. Every Replace method below follows these
    /// same steps with its own index, type and field.
    /// </summary>
    public void ReplaceBlockAbilityInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockAbilityInputOf;
        // CreateComponent receives both the lookup index and the concrete type, and its result is
        // cast to that same type. The index, the type argument and the cast must name the same
        // component or the stored slot will not match.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent));
        // The field is written before ReplaceComponent runs, so the component is filled in by the
        // time it is attached to the entity.
        component.blockedEntityId = newBlockedEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Detaches whatever sits in the BlockAbilityInputOf slot. No value is passed because the
    /// lookup index alone identifies what to remove.
    /// </summary>
    public void RemoveBlockAbilityInputOf() {
        RemoveComponent(ClientComponentsLookup.BlockAbilityInputOf);
    }

    /// <summary>
    /// Reads the BlockLookInputOf slot through GetComponent and casts the result to its concrete
    /// type. It pairs with hasBlockLookInputOf, which queries the same index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent blockLookInputOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent)GetComponent(ClientComponentsLookup.BlockLookInputOf); } }
    /// <summary>
    /// Asks HasComponent about the same index the getter above reads, so both always refer to the
    /// same slot.
    /// </summary>
    public bool hasBlockLookInputOf { get { return HasComponent(ClientComponentsLookup.BlockLookInputOf); } }

    /// <summary>
    /// Builds a BlockLookInputOf component holding the given CcgEntityId and attaches it with
    /// AddComponent. The only difference from ReplaceBlockLookInputOf is that final call.
    /// </summary>
    public void AddBlockLookInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockLookInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same construction as AddBlockLookInputOf, ending in ReplaceComponent instead. Either way the
    /// attached component's blockedEntityId equals the argument.
    /// </summary>
    public void ReplaceBlockLookInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockLookInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removal goes by index only; the stored blockedEntityId is not compared with anything before
    /// the slot is cleared.
    /// </summary>
    public void RemoveBlockLookInputOf() {
        RemoveComponent(ClientComponentsLookup.BlockLookInputOf);
    }

    /// <summary>
    /// Typed read of the BlockMovementInputOf slot. The cast assumes the slot holds a
    /// BlockMovementInputOfComponent, which the Add and Replace methods below guarantee.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent blockMovementInputOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent)GetComponent(ClientComponentsLookup.BlockMovementInputOf); } }
    /// <summary>
    /// Presence test for the same BlockMovementInputOf index used by the getter and the mutators.
    /// </summary>
    public bool hasBlockMovementInputOf { get { return HasComponent(ClientComponentsLookup.BlockMovementInputOf); } }

    /// <summary>
    /// Copies the CcgEntityId argument into blockedEntityId on a fresh instance from
    /// CreateComponent, then attaches it through AddComponent.
    /// </summary>
    public void AddBlockMovementInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockMovementInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace variant for BlockMovementInputOf. It builds the instance the same way as the Add
    /// method and ends with ReplaceComponent.
    /// </summary>
    public void ReplaceBlockMovementInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockMovementInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BlockMovementInputOf slot through RemoveComponent with the lookup index.
    /// </summary>
    public void RemoveBlockMovementInputOf() {
        RemoveComponent(ClientComponentsLookup.BlockMovementInputOf);
    }

    /// <summary>
    /// Typed read of the BlockWeaponInputOf slot, cast from the result of GetComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent blockWeaponInputOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent)GetComponent(ClientComponentsLookup.BlockWeaponInputOf); } }
    /// <summary>
    /// Presence test for BlockWeaponInputOf on the same lookup index.
    /// </summary>
    public bool hasBlockWeaponInputOf { get { return HasComponent(ClientComponentsLookup.BlockWeaponInputOf); } }

    /// <summary>
    /// Stores the blocked entity id on a BlockWeaponInputOfComponent and attaches it with
    /// AddComponent. All four BlockXInputOf groups carry the same single CcgEntityId field and
    /// differ only in index and type.
    /// </summary>
    public void AddBlockWeaponInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockWeaponInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BlockWeaponInputOf. Index, type and field match AddBlockWeaponInputOf, so
    /// only the attach call differs.
    /// </summary>
    public void ReplaceBlockWeaponInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockWeaponInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent));
        component.blockedEntityId = newBlockedEntityId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Detaches BlockWeaponInputOf by index.
    /// </summary>
    public void RemoveBlockWeaponInputOf() {
        RemoveComponent(ClientComponentsLookup.BlockWeaponInputOf);
    }

    /// <summary>
    /// Typed read of BlockedMapAreaComponent, which lives in the ContestZone namespace rather than
    /// Input, but is reached through the same lookup table.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent blockedMapArea { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)GetComponent(ClientComponentsLookup.BlockedMapArea); } }
    public bool hasBlockedMapArea { get { return HasComponent(ClientComponentsLookup.BlockedMapArea); } }

    /// <summary>
    /// Unlike the block-input components, this one holds a StringField id rather than a
    /// CcgEntityId. The argument is assigned to component.id as given.
    /// </summary>
    public void AddBlockedMapArea(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newId) {
        var index = ClientComponentsLookup.BlockedMapArea;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BlockedMapArea. It writes the new StringField into id before
    /// ReplaceComponent runs.
    /// </summary>
    public void ReplaceBlockedMapArea(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newId) {
        var index = ClientComponentsLookup.BlockedMapArea;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BlockedMapArea slot by index.
    /// </summary>
    public void RemoveBlockedMapArea() {
        RemoveComponent(ClientComponentsLookup.BlockedMapArea);
    }

    /// <summary>
    /// Typed read of the BodyRotation slot, whose component holds a UnityEngine.Quaternion.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent bodyRotation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)GetComponent(ClientComponentsLookup.BodyRotation); } }
    public bool hasBodyRotation { get { return HasComponent(ClientComponentsLookup.BodyRotation); } }

    /// <summary>
    /// Copies the Quaternion argument into value. Quaternion is a struct, so the component holds
    /// its own copy and later changes to the caller's variable do not reach it.
    /// </summary>
    public void AddBodyRotation(UnityEngine.Quaternion newValue) {
        var index = ClientComponentsLookup.BodyRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BodyRotation. Each call writes the whole Quaternion into value on the
    /// instance from CreateComponent before ReplaceComponent runs.
    /// </summary>
    public void ReplaceBodyRotation(UnityEngine.Quaternion newValue) {
        var index = ClientComponentsLookup.BodyRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BodyRotation slot by index.
    /// </summary>
    public void RemoveBodyRotation() {
        RemoveComponent(ClientComponentsLookup.BodyRotation);
    }

    /// <summary>
    /// The BoolField component type doubles as the property type here, read through the BoolField
    /// lookup index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField boolField { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField)GetComponent(ClientComponentsLookup.BoolField); } }
    public bool hasBoolField { get { return HasComponent(ClientComponentsLookup.BoolField); } }

    /// <summary>
    /// Stores a plain bool in value. This is a data-carrying component, so presence and the stored
    /// bool are separate facts: hasBoolField can be true while value is false.
    /// </summary>
    public void AddBoolField(bool newValue) {
        var index = ClientComponentsLookup.BoolField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BoolField. It writes the new bool and hands the instance to
    /// ReplaceComponent.
    /// </summary>
    public void ReplaceBoolField(bool newValue) {
        var index = ClientComponentsLookup.BoolField;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BoolField slot; after this hasBoolField reports false regardless of the last
    /// stored value.
    /// </summary>
    public void RemoveBoolField() {
        RemoveComponent(ClientComponentsLookup.BoolField);
    }

    /// <summary>
    /// Typed read of BossActivationClientComponent, which carries a handler object implementing
    /// IBossActivation.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent bossActivationClient { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent)GetComponent(ClientComponentsLookup.BossActivationClient); } }
    public bool hasBossActivationClient { get { return HasComponent(ClientComponentsLookup.BossActivationClient); } }

    /// <summary>
    /// Stores the IBossActivation reference in bossActivationHandler. Only the reference is kept,
    /// so the component and the caller share the same handler object.
    /// </summary>
    public void AddBossActivationClient(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivationHandler) {
        var index = ClientComponentsLookup.BossActivationClient;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent));
        component.bossActivationHandler = newBossActivationHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path that points bossActivationHandler at a new IBossActivation before
    /// ReplaceComponent runs.
    /// </summary>
    public void ReplaceBossActivationClient(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.IBossActivation newBossActivationHandler) {
        var index = ClientComponentsLookup.BossActivationClient;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent));
        component.bossActivationHandler = newBossActivationHandler;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BossActivationClient slot by index.
    /// </summary>
    public void RemoveBossActivationClient() {
        RemoveComponent(ClientComponentsLookup.BossActivationClient);
    }

    /// <summary>
    /// Flag property with no fields: the component's presence in the BossActive slot is the whole
    /// value. The getter is a HasComponent check; the setter adds or removes the component.
    /// </summary>
    public bool isBossActive {
        get { return HasComponent(ClientComponentsLookup.BossActive); }
        set {
            // Acts only when the requested value differs from the current one. For example,
            // setting true on an entity that already has the flag does nothing, so AddComponent is
            // never called twice, and setting false when absent never calls RemoveComponent.
            if (value != isBossActive) {
                var index = ClientComponentsLookup.BossActive;
                if (value) {
                    // A non-empty pool for this index supplies the instance. With a count of 0 the
                    // shared bossActiveComponent field is used instead; no field is written on
                    // either instance, so both serve the same purpose.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : bossActiveComponent;

                    // Reached only when the flag was false, so the slot is empty at this point.
                    AddComponent(index, component);
                } else {
                    // Reached only when the flag was true, so there is a component here to remove.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Typed read of BossDeathCleanUpComponent, which holds an IBossDeathCleanUp handler.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent bossDeathCleanUp { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent)GetComponent(ClientComponentsLookup.BossDeathCleanUp); } }
    public bool hasBossDeathCleanUp { get { return HasComponent(ClientComponentsLookup.BossDeathCleanUp); } }

    /// <summary>
    /// Stores the IBossDeathCleanUp reference in handler and attaches it with AddComponent.
    /// </summary>
    public void AddBossDeathCleanUp(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.IBossDeathCleanUp newHandler) {
        var index = ClientComponentsLookup.BossDeathCleanUp;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent));
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BossDeathCleanUp. It assigns the new handler reference before
    /// ReplaceComponent runs.
    /// </summary>
    public void ReplaceBossDeathCleanUp(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.IBossDeathCleanUp newHandler) {
        var index = ClientComponentsLookup.BossDeathCleanUp;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent));
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BossDeathCleanUp slot by index.
    /// </summary>
    public void RemoveBossDeathCleanUp() {
        RemoveComponent(ClientComponentsLookup.BossDeathCleanUp);
    }

    /// <summary>
    /// Typed read of BossDeathClientStateComponent, whose single field is the nested State type.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent bossDeathClientState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent)GetComponent(ClientComponentsLookup.BossDeathClientState); } }
    public bool hasBossDeathClientState { get { return HasComponent(ClientComponentsLookup.BossDeathClientState); } }

    /// <summary>
    /// Writes the nested BossDeathClientStateComponent.State value into state. The argument type is
    /// declared inside the component itself.
    /// </summary>
    public void AddBossDeathClientState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent.State newState) {
        var index = ClientComponentsLookup.BossDeathClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for BossDeathClientState. It stores the new State and calls ReplaceComponent.
    /// </summary>
    public void ReplaceBossDeathClientState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent.State newState) {
        var index = ClientComponentsLookup.BossDeathClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BossDeathClientState slot by index.
    /// </summary>
    public void RemoveBossDeathClientState() {
        RemoveComponent(ClientComponentsLookup.BossDeathClientState);
    }

    /// <summary>
    /// Flag for BossHudVisible, built exactly like isBossActive but on its own lookup index and its
    /// own shared fallback instance.
    /// </summary>
    public bool isBossHudVisible {
        get { return HasComponent(ClientComponentsLookup.BossHudVisible); }
        set {
            // Same change guard as isBossActive. For example, a false-to-false assignment skips
            // both the pool lookup and RemoveComponent.
            if (value != isBossHudVisible) {
                var index = ClientComponentsLookup.BossHudVisible;
                if (value) {
                    // Draws from the pool for the BossHudVisible index and falls back to
                    // bossHudVisibleComponent when the count is 0.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : bossHudVisibleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Flag for BossTargetingEnabled: presence means enabled and absence means disabled.
    /// </summary>
    public bool isBossTargetingEnabled {
        get { return HasComponent(ClientComponentsLookup.BossTargetingEnabled); }
        set {
            // Change guard again. Only a true/false transition reaches the add or remove branch.
            if (value != isBossTargetingEnabled) {
                var index = ClientComponentsLookup.BossTargetingEnabled;
                if (value) {
                    // Pool first, otherwise the shared bossTargetingEnabledComponent. The same
                    // selection appears in every flag setter in this class.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : bossTargetingEnabledComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Typed read of BotComponent, which sits in the Components namespace rather than a Features
    /// subfolder.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent bot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)GetComponent(ClientComponentsLookup.Bot); } }
    public bool hasBot { get { return HasComponent(ClientComponentsLookup.Bot); } }

    /// <summary>
    /// Stores a Maybe&lt;string&gt; in dropTeamName. Because the type is Maybe, the caller can
    /// attach a Bot component whose drop team name holds no value.
    /// </summary>
    public void AddBot(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newDropTeamName) {
        var index = ClientComponentsLookup.Bot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent));
        component.dropTeamName = newDropTeamName;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for Bot. It writes the new Maybe&lt;string&gt; into dropTeamName before
    /// ReplaceComponent runs.
    /// </summary>
    public void ReplaceBot(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newDropTeamName) {
        var index = ClientComponentsLookup.Bot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent));
        component.dropTeamName = newDropTeamName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the Bot slot by index.
    /// </summary>
    public void RemoveBot() {
        RemoveComponent(ClientComponentsLookup.Bot);
    }

    /// <summary>
    /// Typed read of CameraComponent, whose field is the capitalized Camera holding an ICamera.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent camera { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent)GetComponent(ClientComponentsLookup.Camera); } }
    public bool hasCamera { get { return HasComponent(ClientComponentsLookup.Camera); } }

    /// <summary>
    /// Assigns the ICamera reference to Camera; the field name starts with a capital here, unlike
    /// most fields in this class.
    /// </summary>
    public void AddCamera(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICamera newCamera) {
        var index = ClientComponentsLookup.Camera;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent));
        component.Camera = newCamera;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for Camera. It sets the new ICamera reference and calls ReplaceComponent.
    /// </summary>
    public void ReplaceCamera(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICamera newCamera) {
        var index = ClientComponentsLookup.Camera;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent));
        component.Camera = newCamera;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the Camera slot by index.
    /// </summary>
    public void RemoveCamera() {
        RemoveComponent(ClientComponentsLookup.Camera);
    }

    /// <summary>
    /// Typed read of CameraInfluenceComponent, which carries an int Id.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent cameraInfluence { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent)GetComponent(ClientComponentsLookup.CameraInfluence); } }
    public bool hasCameraInfluence { get { return HasComponent(ClientComponentsLookup.CameraInfluence); } }

    /// <summary>
    /// Stores the int argument in Id and attaches the component with AddComponent.
    /// </summary>
    public void AddCameraInfluence(int newId) {
        var index = ClientComponentsLookup.CameraInfluence;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent));
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for CameraInfluence. It writes the new Id before ReplaceComponent runs.
    /// </summary>
    public void ReplaceCameraInfluence(int newId) {
        var index = ClientComponentsLookup.CameraInfluence;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent));
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the CameraInfluence slot by index.
    /// </summary>
    public void RemoveCameraInfluence() {
        RemoveComponent(ClientComponentsLookup.CameraInfluence);
    }

    /// <summary>
    /// Typed read of the CameraInfluenceLifeTime slot; this component type has no Component suffix,
    /// but the index and cast follow the same pattern.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime cameraInfluenceLifeTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime)GetComponent(ClientComponentsLookup.CameraInfluenceLifeTime); } }
    public bool hasCameraInfluenceLifeTime { get { return HasComponent(ClientComponentsLookup.CameraInfluenceLifeTime); } }

    /// <summary>
    /// Stores the float argument in Time as given; nothing here clamps or checks the value.
    /// </summary>
    public void AddCameraInfluenceLifeTime(float newTime) {
        var index = ClientComponentsLookup.CameraInfluenceLifeTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime));
        component.Time = newTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for CameraInfluenceLifeTime. It writes Time and calls ReplaceComponent.
    /// </summary>
    public void ReplaceCameraInfluenceLifeTime(float newTime) {
        var index = ClientComponentsLookup.CameraInfluenceLifeTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime));
        component.Time = newTime;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the CameraInfluenceLifeTime slot by index.
    /// </summary>
    public void RemoveCameraInfluenceLifeTime() {
        RemoveComponent(ClientComponentsLookup.CameraInfluenceLifeTime);
    }

    /// <summary>
    /// Typed read of CameraTargetComponent, which holds an ICameraTargetView in view.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent cameraTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent)GetComponent(ClientComponentsLookup.CameraTarget); } }
    public bool hasCameraTarget { get { return HasComponent(ClientComponentsLookup.CameraTarget); } }

    /// <summary>
    /// Stores the ICameraTargetView reference in view and attaches the component.
    /// </summary>
    public void AddCameraTarget(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICameraTargetView newView) {
        var index = ClientComponentsLookup.CameraTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent));
        component.view = newView;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace path for CameraTarget. It points view at the new ICameraTargetView before
    /// ReplaceComponent runs.
    /// </summary>
    public void ReplaceCameraTarget(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ICameraTargetView newView) {
        var index = ClientComponentsLookup.CameraTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent));
        component.view = newView;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the CameraTarget slot by index.
    /// </summary>
    public void RemoveCameraTarget() {
        RemoveComponent(ClientComponentsLookup.CameraTarget);
    }

    /// <summary>
    /// Last flag in this class. Presence in the CanBeAttackedByAlly slot is the whole value,
    /// following the same add and remove scheme as the boss flags.
    /// </summary>
    public bool isCanBeAttackedByAlly {
        get { return HasComponent(ClientComponentsLookup.CanBeAttackedByAlly); }
        set {
            // The setter changes nothing unless the value actually flips, which keeps repeated
            // assignments from adding or removing twice.
            if (value != isCanBeAttackedByAlly) {
                var index = ClientComponentsLookup.CanBeAttackedByAlly;
                if (value) {
                    // Pooled instance when the count is above 0, otherwise the shared
                    // canBeAttackedByAllyComponent field.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : canBeAttackedByAllyComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
