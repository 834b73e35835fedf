public sealed partial class ServerEntity {

    /// <summary>
    /// Casts whatever GetComponent returns for the Name index to NameComponent without any presence
    /// check of its own, so callers test hasName before reading it. The same getter-plus-has pair
    /// repeats for each data component below.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent name { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)GetComponent(ServerComponentsLookup.Name); } }
    /// <summary>
    /// Tests presence only and reads no field of the component.
    /// </summary>
    public bool hasName { get { return HasComponent(ServerComponentsLookup.Name); } }

    /// <summary>
    /// Builds the component fully before attaching it. The lookup index is read once,
    /// CreateComponent is asked for an instance of that index and type, and the name field is set.
    /// Only then does AddComponent attach it, so the entity never receives a component whose field
    /// is still unset.
    /// </summary>
    public void AddName(string newName) {
        var index = ServerComponentsLookup.Name;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent));
        component.name = newName;
        // This goes through AddComponent, not the replace path, so it is meant for an entity that
        // does not yet carry Name. ReplaceName covers the case where one may already be present.
        AddComponent(index, component);
    }

    /// <summary>
    /// Does not edit the current NameComponent in place. It obtains a new instance from
    /// CreateComponent, sets the name on it, and hands it to ReplaceComponent, so the swap happens
    /// in one call with a fully set value.
    /// </summary>
    public void ReplaceName(string newName) {
        var index = ServerComponentsLookup.Name;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent));
        component.name = newName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Detaches by index alone, and no field value is needed or read.
    /// </summary>
    public void RemoveName() {
        RemoveComponent(ServerComponentsLookup.Name);
    }

    /// <summary>
    /// A flag component with no data: true means the Online component is present and false means it
    /// is absent, so the getter is just HasComponent on that index.
    /// </summary>
    public bool isOnline {
        get { return HasComponent(ServerComponentsLookup.Online); } 
        set {
            // Assigning the value the flag already has does nothing. Repeated true or false
            // assignments therefore never call AddComponent or RemoveComponent a second time.
            if (value != isOnline) {
                var index = ServerComponentsLookup.Online;
                if (value) {
                    // The pool is fetched with the same index, so an instance left in it can be
                    // reused instead of using the fallback.
                    var componentPool = GetComponentPool(index);
                    // Pops a pooled instance when the pool holds any; otherwise it uses the
                    // onlineComponent instance. For example, with two entries in the pool one is
                    // popped and one remains, and with zero entries the fallback instance is
                    // attached. No field is set on the chosen instance here, so the flag means the
                    // same thing whichever one is used.
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : onlineComponent;

                    AddComponent(index, component);
                } else {
                    // Reached only when the flag was set and is now being cleared, because the
                    // equality guard filters out every other case.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Owner is stored as a CcgActorId, while Parent below stores a CcgEntityId. The two Add
    /// methods take different id types, so one id cannot be passed to the other by mistake.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent ownerId { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent)GetComponent(ServerComponentsLookup.OwnerId); } }
    public bool hasOwnerId { get { return HasComponent(ServerComponentsLookup.OwnerId); } }

    /// <summary>
    /// Same build-then-attach order as AddName, with the id stored in the Value field before
    /// AddComponent runs.
    /// </summary>
    public void AddOwnerId(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newValue) {
        var index = ServerComponentsLookup.OwnerId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Creates a fresh instance on every call and passes it to ReplaceComponent. The previous
    /// OwnerIdComponent is not modified.
    /// </summary>
    public void ReplaceOwnerId(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newValue) {
        var index = ServerComponentsLookup.OwnerId;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveOwnerId() {
        RemoveComponent(ServerComponentsLookup.OwnerId);
    }

    /// <summary>
    /// Parent keeps a CcgEntityId in Value. PhysicsMoveSpeedFactor further down carries a parent id
    /// of its own, which is stored separately from this component.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent parent { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent)GetComponent(ServerComponentsLookup.Parent); } }
    public bool hasParent { get { return HasComponent(ServerComponentsLookup.Parent); } }

    /// <summary>
    /// Value is set before AddComponent, so the attached component already holds the id.
    /// </summary>
    public void AddParent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue) {
        var index = ServerComponentsLookup.Parent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// A new component per call, filled and then handed to ReplaceComponent, rather than a write
    /// into the existing instance.
    /// </summary>
    public void ReplaceParent(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newValue) {
        var index = ServerComponentsLookup.Parent;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveParent() {
        RemoveComponent(ServerComponentsLookup.Parent);
    }

    /// <summary>
    /// The two hit-point fields are unsigned, so they range from zero upward and a negative amount
    /// cannot be passed in. The two time and speed values are floats.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent passiveShieldActivationSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent)GetComponent(ServerComponentsLookup.PassiveShieldActivationSettings); } }
    public bool hasPassiveShieldActivationSettings { get { return HasComponent(ServerComponentsLookup.PassiveShieldActivationSettings); } }

    /// <summary>
    /// All four fields are set before AddComponent. For example,
    /// AddPassiveShieldActivationSettings(50, 100, 2.5f, 0.1f) yields initialHitPoints 50,
    /// maxHitPoints 100, timeWithoutMove 2.5 and speedThreshold 0.1. The values are stored exactly
    /// as passed, with no check here relating the initial amount to the maximum.
    /// </summary>
    public void AddPassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold) {
        var index = ServerComponentsLookup.PassiveShieldActivationSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent));
        component.initialHitPoints = newInitialHitPoints;
        component.maxHitPoints = newMaxHitPoints;
        component.timeWithoutMove = newTimeWithoutMove;
        component.speedThreshold = newSpeedThreshold;
        AddComponent(index, component);
    }

    /// <summary>
    /// Always takes the full set of four values, so one field cannot be changed alone. To alter
    /// just the speed threshold, a caller passes the other three again, for example read from
    /// passiveShieldActivationSettings.
    /// </summary>
    public void ReplacePassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold) {
        var index = ServerComponentsLookup.PassiveShieldActivationSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent));
        component.initialHitPoints = newInitialHitPoints;
        component.maxHitPoints = newMaxHitPoints;
        component.timeWithoutMove = newTimeWithoutMove;
        component.speedThreshold = newSpeedThreshold;
        ReplaceComponent(index, component);
    }

    public void RemovePassiveShieldActivationSettings() {
        RemoveComponent(ServerComponentsLookup.PassiveShieldActivationSettings);
    }

    /// <summary>
    /// A presence-only flag built the same way as isOnline, with passiveShieldComponent as the
    /// fallback instance when the pool is empty.
    /// </summary>
    public bool isPassiveShield { get { return HasComponent(ServerComponentsLookup.PassiveShield); } 
        set {
            // The equality guard makes assigning the current value a no-op, so the add and remove
            // calls below run only on a real change of state.
            if (value != isPassiveShield) {
                var index = ServerComponentsLookup.PassiveShield;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // A pooled instance is preferred; the shared fallback is used only when the
                    // pool count is zero.
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : passiveShieldComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds changing per-entity values for the shield, kept in a component apart from the fixed
    /// activation settings: a Vector3 guard position plus three float values.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent passiveShieldState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent)GetComponent(ServerComponentsLookup.PassiveShieldState); } }
    public bool hasPassiveShieldState { get { return HasComponent(ServerComponentsLookup.PassiveShieldState); } }

    /// <summary>
    /// Fills lastGuardPosition, defendDistance, defendDistanceMeasureTime and standsStillTime
    /// before attaching, so the entity never holds a state component with only some fields written.
    /// </summary>
    public void AddPassiveShieldState(UnityEngine.Vector3 newLastGuardPosition, float newDefendDistance, float newDefendDistanceMeasureTime, float newStandsStillTime) {
        var index = ServerComponentsLookup.PassiveShieldState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent));
        component.lastGuardPosition = newLastGuardPosition;
        component.defendDistance = newDefendDistance;
        component.defendDistanceMeasureTime = newDefendDistanceMeasureTime;
        component.standsStillTime = newStandsStillTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each update builds a new state component and swaps it in through ReplaceComponent. To change
    /// only standsStillTime, the caller must pass the other three values unchanged, for example
    /// read from passiveShieldState.
    /// </summary>
    public void ReplacePassiveShieldState(UnityEngine.Vector3 newLastGuardPosition, float newDefendDistance, float newDefendDistanceMeasureTime, float newStandsStillTime) {
        var index = ServerComponentsLookup.PassiveShieldState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent));
        component.lastGuardPosition = newLastGuardPosition;
        component.defendDistance = newDefendDistance;
        component.defendDistanceMeasureTime = newDefendDistanceMeasureTime;
        component.standsStillTime = newStandsStillTime;
        ReplaceComponent(index, component);
    }

    public void RemovePassiveShieldState() {
        RemoveComponent(ServerComponentsLookup.PassiveShieldState);
    }

    /// <summary>
    /// Stores a single PhysicsMoveBehaviourKind value in behaviourKind.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent physicsMoveBehaviour { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent)GetComponent(ServerComponentsLookup.PhysicsMoveBehaviour); } }
    public bool hasPhysicsMoveBehaviour { get { return HasComponent(ServerComponentsLookup.PhysicsMoveBehaviour); } }

    /// <summary>
    /// The kind is written before AddComponent, so the component is attached already holding it.
    /// </summary>
    public void AddPhysicsMoveBehaviour(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newBehaviourKind) {
        var index = ServerComponentsLookup.PhysicsMoveBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent));
        component.behaviourKind = newBehaviourKind;
        AddComponent(index, component);
    }

    /// <summary>
    /// Switching the kind goes through ReplaceComponent with a freshly created component, not an
    /// in-place field write.
    /// </summary>
    public void ReplacePhysicsMoveBehaviour(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newBehaviourKind) {
        var index = ServerComponentsLookup.PhysicsMoveBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent));
        component.behaviourKind = newBehaviourKind;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsMoveBehaviour() {
        RemoveComponent(ServerComponentsLookup.PhysicsMoveBehaviour);
    }

    /// <summary>
    /// Holds two entity ids and a float speed factor, read back through the cast getter once
    /// hasPhysicsMoveSpeedFactor is true.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent physicsMoveSpeedFactor { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)GetComponent(ServerComponentsLookup.PhysicsMoveSpeedFactor); } }
    public bool hasPhysicsMoveSpeedFactor { get { return HasComponent(ServerComponentsLookup.PhysicsMoveSpeedFactor); } }

    /// <summary>
    /// Parent and target are both CcgEntityId, so the compiler cannot catch them passed in swapped
    /// order; the first argument always lands in parent and the second in target.
    /// </summary>
    public void AddPhysicsMoveSpeedFactor(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParent, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTarget, float newSpeedFactor) {
        var index = ServerComponentsLookup.PhysicsMoveSpeedFactor;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent));
        component.parent = newParent;
        component.target = newTarget;
        component.speedFactor = newSpeedFactor;
        AddComponent(index, component);
    }

    /// <summary>
    /// Like the other Replace methods, it needs all three values on every call, because it builds a
    /// whole new component.
    /// </summary>
    public void ReplacePhysicsMoveSpeedFactor(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newParent, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTarget, float newSpeedFactor) {
        var index = ServerComponentsLookup.PhysicsMoveSpeedFactor;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent));
        component.parent = newParent;
        component.target = newTarget;
        component.speedFactor = newSpeedFactor;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsMoveSpeedFactor() {
        RemoveComponent(ServerComponentsLookup.PhysicsMoveSpeedFactor);
    }

    /// <summary>
    /// A presence-only flag. Setting it true attaches a pooled or fallback instance
    /// (physicsUnderExternalForcesComponent), and setting it false removes it. Assigning the value
    /// it already has changes nothing.
    /// </summary>
    public bool isPhysicsUnderExternalForces { get { return HasComponent(ServerComponentsLookup.PhysicsUnderExternalForces); } 
        set {
            if (value != isPhysicsUnderExternalForces) {
                var index = ServerComponentsLookup.PhysicsUnderExternalForces;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // With a pool count of zero the shared fallback instance is attached; with any
                    // count above zero one pooled instance is popped.
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : physicsUnderExternalForcesComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// PlayerName has its own lookup index, apart from Name at the top. An entity can carry both,
    /// and changing one leaves the other untouched.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent playerName { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent)GetComponent(ServerComponentsLookup.PlayerName); } }
    public bool hasPlayerName { get { return HasComponent(ServerComponentsLookup.PlayerName); } }

    /// <summary>
    /// Sets the name field, then attaches through AddComponent.
    /// </summary>
    public void AddPlayerName(string newName) {
        var index = ServerComponentsLookup.PlayerName;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent));
        component.name = newName;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new PlayerNameComponent and hands it to ReplaceComponent rather than writing into
    /// the current one.
    /// </summary>
    public void ReplacePlayerName(string newName) {
        var index = ServerComponentsLookup.PlayerName;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent));
        component.name = newName;
        ReplaceComponent(index, component);
    }

    public void RemovePlayerName() {
        RemoveComponent(ServerComponentsLookup.PlayerName);
    }

    /// <summary>
    /// A Vector3 held in the lowercase value field, read through the cast getter after checking
    /// hasPosition.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent position { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)GetComponent(ServerComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(ServerComponentsLookup.Position); } }

    /// <summary>
    /// Writes the vector before AddComponent, so the entity never exposes a position component with
    /// an unset value.
    /// </summary>
    public void AddPosition(UnityEngine.Vector3 newValue) {
        var index = ServerComponentsLookup.Position;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call creates a fresh component. Code that kept the previously read component reference
    /// is not handed the new vector by this method.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector3 newValue) {
        var index = ServerComponentsLookup.Position;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemovePosition() {
        RemoveComponent(ServerComponentsLookup.Position);
    }

    /// <summary>
    /// Pairs a Symbol name with an IProcessAfterHandler. ProcessBefore and Process below follow the
    /// same shape, each with its own handler interface and lookup index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent processAfter { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)GetComponent(ServerComponentsLookup.ProcessAfter); } }
    public bool hasProcessAfter { get { return HasComponent(ServerComponentsLookup.ProcessAfter); } }

    /// <summary>
    /// Both name and handler are set before attaching, and the handler reference is stored exactly
    /// as passed in.
    /// </summary>
    public void AddProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler) {
        var index = ServerComponentsLookup.ProcessAfter;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Name and handler are always replaced together, because a single new component carrying both
    /// is swapped in.
    /// </summary>
    public void ReplaceProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler) {
        var index = ServerComponentsLookup.ProcessAfter;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    public void RemoveProcessAfter() {
        RemoveComponent(ServerComponentsLookup.ProcessAfter);
    }

    /// <summary>
    /// Holds a delay in seconds as a float.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent processAfterDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)GetComponent(ServerComponentsLookup.ProcessAfterDelay); } }
    public bool hasProcessAfterDelay { get { return HasComponent(ServerComponentsLookup.ProcessAfterDelay); } }

    /// <summary>
    /// The seconds value is stored as given, with no range check here, so zero or negative values
    /// are kept unchanged.
    /// </summary>
    public void AddProcessAfterDelay(float newSeconds) {
        var index = ServerComponentsLookup.ProcessAfterDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// A new ProcessAfterDelayComponent is created and swapped in on each call, rather than the
    /// seconds field being edited in place.
    /// </summary>
    public void ReplaceProcessAfterDelay(float newSeconds) {
        var index = ServerComponentsLookup.ProcessAfterDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    public void RemoveProcessAfterDelay() {
        RemoveComponent(ServerComponentsLookup.ProcessAfterDelay);
    }

    /// <summary>
    /// Mirrors ProcessAfter, but with an IProcessBeforeHandler and its own lookup index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent processBefore { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)GetComponent(ServerComponentsLookup.ProcessBefore); } }
    public bool hasProcessBefore { get { return HasComponent(ServerComponentsLookup.ProcessBefore); } }

    /// <summary>
    /// Sets name and handler, then attaches; the two fields go in together in a single AddComponent
    /// call.
    /// </summary>
    public void AddProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler) {
        var index = ServerComponentsLookup.ProcessBefore;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both fields must be supplied even if only the handler changes, since the whole component is
    /// rebuilt.
    /// </summary>
    public void ReplaceProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler) {
        var index = ServerComponentsLookup.ProcessBefore;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    public void RemoveProcessBefore() {
        RemoveComponent(ServerComponentsLookup.ProcessBefore);
    }

    /// <summary>
    /// Holds the seconds for the Before stage, stored apart from the After delay under its own
    /// index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent processBeforeDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)GetComponent(ServerComponentsLookup.ProcessBeforeDelay); } }
    public bool hasProcessBeforeDelay { get { return HasComponent(ServerComponentsLookup.ProcessBeforeDelay); } }

    /// <summary>
    /// The seconds value is written before AddComponent.
    /// </summary>
    public void AddProcessBeforeDelay(float newSeconds) {
        var index = ServerComponentsLookup.ProcessBeforeDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a newly created component carrying the new seconds value.
    /// </summary>
    public void ReplaceProcessBeforeDelay(float newSeconds) {
        var index = ServerComponentsLookup.ProcessBeforeDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    public void RemoveProcessBeforeDelay() {
        RemoveComponent(ServerComponentsLookup.ProcessBeforeDelay);
    }

    /// <summary>
    /// Pairs a Symbol name with an IProcessHandler under the Process index, separate from the
    /// Before and After variants.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent process { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)GetComponent(ServerComponentsLookup.Process); } }
    public bool hasProcess { get { return HasComponent(ServerComponentsLookup.Process); } }

    /// <summary>
    /// Name and handler are written before the component is attached.
    /// </summary>
    public void AddProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler) {
        var index = ServerComponentsLookup.Process;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a whole new ProcessComponent with both fields and passes it to ReplaceComponent.
    /// </summary>
    public void ReplaceProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler) {
        var index = ServerComponentsLookup.Process;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    public void RemoveProcess() {
        RemoveComponent(ServerComponentsLookup.Process);
    }

    /// <summary>
    /// Casts the ProcessDelay component without a presence check, so hasProcessDelay should be
    /// tested before reading it.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent processDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)GetComponent(ServerComponentsLookup.ProcessDelay); } }
    public bool hasProcessDelay { get { return HasComponent(ServerComponentsLookup.ProcessDelay); } }

}
