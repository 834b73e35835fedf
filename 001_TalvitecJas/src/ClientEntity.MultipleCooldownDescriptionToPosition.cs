/*
 * Gives each client entity typed access to a fixed set of components: cooldown and shield
 * settings, network status, targeting, ownership, parenting, physics data, camera distance
 * ordering and position. Each data component gets a property that reads it, a has-check, and Add,
 * Replace and Remove methods that go through the Entitas component slot whose index comes from
 * ClientComponentsLookup. Add and Replace first get an instance from CreateComponent, then copy
 * every argument into it before handing it to AddComponent or ReplaceComponent, so listeners see a
 * filled component. Fieldless marker components appear instead as bool properties whose setter
 * adds or removes the component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Meta.Engine.Core.Commons;

public sealed partial class ClientEntity
{
    /// <summary>
    /// Works whether or not the entity already holds a cooldown description, because
    /// ReplaceComponent adds when the slot is empty. The four Replication field wrappers are stored
    /// exactly as passed, and no check relates stack size, delay or cooldown time to each other.
    /// </summary>
    public void ReplaceMultipleCooldownDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCooldownTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStackSize, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelay, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newIsSequential) {
        var componentIndex = ClientComponentsLookup.MultipleCooldownDescription;
        // CreateComponent reuses an instance from this index's pool when one is free, so the
        // object may have been used before; every field is assigned below before the component is
        // attached.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent)CreateComponent(componentIndex, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        component.stackSize = newStackSize;
        component.delay = newDelay;
        component.isSequential = newIsSequential;
        // When a previous component exists, Entitas returns that old instance to the pool, so code
        // that kept a reference to it may later see it reused by another entity.
        ReplaceComponent(componentIndex, component);
    }

    /// <summary>
    /// Entitas throws if the entity has no component at this index, so callers that are unsure
    /// should check the slot with HasComponent first.
    /// </summary>
    public void RemoveMultipleCooldownDescription() {
        RemoveComponent(ClientComponentsLookup.MultipleCooldownDescription);
    }

    /// <summary>
    /// Marker flag: true means the NearTheGround component is attached. It carries no data, so
    /// reading and writing the flag is the only way to use it.
    /// </summary>
    public bool isNearTheGround {
        get { return HasComponent(ClientComponentsLookup.NearTheGround); }
        set {
            // This guard makes setting the flag to its current value a no-op. Without it, setting
            // true twice would call AddComponent on a filled slot and throw, and setting false
            // twice would call RemoveComponent on an empty one.
            if (value != isNearTheGround) {
                var componentIndex = ClientComponentsLookup.NearTheGround;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    // Takes a pooled instance if one exists, otherwise falls back to the
                    // nearTheGroundComponent field, so turning the flag on does not always
                    // allocate.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : nearTheGroundComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    /// <summary>
    /// The cast assumes the slot holds a NetworkStatusComponent; Entitas throws when the component
    /// is absent, so guard with hasNetworkStatus.
    /// </summary>
    public NetworkStatusComponent networkStatus { get { return (NetworkStatusComponent)GetComponent(ClientComponentsLookup.NetworkStatus); } }

    public bool hasNetworkStatus { get { return HasComponent(ClientComponentsLookup.NetworkStatus); } }

    /// <summary>
    /// Connected state, time in that state and connection count are stored as given. AddComponent
    /// throws if the entity already has network status; use ReplaceNetworkStatus for updates.
    /// </summary>
    public void AddNetworkStatus(bool newConnected, float newTimeInState, int newConnectionsCount) {
        var index = ClientComponentsLookup.NetworkStatus;
        var component = (NetworkStatusComponent)CreateComponent(index, typeof(NetworkStatusComponent));
        component.connected = newConnected;
        component.timeInState = newTimeInState;
        component.connectionsCount = newConnectionsCount;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call attaches a component object filled with the new values, even when they match the
    /// old ones, and the replacement still goes through ReplaceComponent.
    /// </summary>
    public void ReplaceNetworkStatus(bool newConnected, float newTimeInState, int newConnectionsCount) {
        var index = ClientComponentsLookup.NetworkStatus;
        var component = (NetworkStatusComponent)CreateComponent(index, typeof(NetworkStatusComponent));
        component.connected = newConnected;
        component.timeInState = newTimeInState;
        component.connectionsCount = newConnectionsCount;
        ReplaceComponent(index, component);
    }

    public void RemoveNetworkStatus() {
        RemoveComponent(ClientComponentsLookup.NetworkStatus);
    }

    public NextTargetRequest nextTargetRequest { get { return (NextTargetRequest)GetComponent(ClientComponentsLookup.NextTargetRequest); } }

    public bool hasNextTargetRequest { get { return HasComponent(ClientComponentsLookup.NextTargetRequest); } }

    /// <summary>
    /// Use only when no request is pending, since AddComponent fails on a filled slot. The single
    /// flag isForward is all the request carries.
    /// </summary>
    public void AddNextTargetRequest(bool newIsForward) {
        var index = ClientComponentsLookup.NextTargetRequest;
        var component = (NextTargetRequest)CreateComponent(index, typeof(NextTargetRequest));
        component.isForward = newIsForward;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites or creates the pending request in one step, which suits input code that may fire
    /// again before the request is removed.
    /// </summary>
    public void ReplaceNextTargetRequest(bool newIsForward) {
        var index = ClientComponentsLookup.NextTargetRequest;
        var component = (NextTargetRequest)CreateComponent(index, typeof(NextTargetRequest));
        component.isForward = newIsForward;
        ReplaceComponent(index, component);
    }

    public void RemoveNextTargetRequest() {
        RemoveComponent(ClientComponentsLookup.NextTargetRequest);
    }

    /// <summary>
    /// Same guarded add and remove pattern as isNearTheGround, using the
    /// NotAvailableCharactersStateRole slot and its pooled or fallback instance.
    /// </summary>
    public bool isNotAvailableCharactersStateRole {
        get { return HasComponent(ClientComponentsLookup.NotAvailableCharactersStateRole); }
        set {
            if (value != isNotAvailableCharactersStateRole) {
                var componentIndex = ClientComponentsLookup.NotAvailableCharactersStateRole;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : notAvailableCharactersStateRoleComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    public OrderedDistanceToCameraComponent orderedDistanceToCamera { get { return (OrderedDistanceToCameraComponent)GetComponent(ClientComponentsLookup.OrderedDistanceToCamera); } }

    public bool hasOrderedDistanceToCamera { get { return HasComponent(ClientComponentsLookup.OrderedDistanceToCamera); } }

    /// <summary>
    /// Both values are stored as passed: sqrDistance is not squared or checked here, and
    /// orderNumber is not checked against other entities' numbers, so the caller must compute both.
    /// </summary>
    public void AddOrderedDistanceToCamera(int newOrderNumber, float newSqrDistance) {
        var index = ClientComponentsLookup.OrderedDistanceToCamera;
        var component = (OrderedDistanceToCameraComponent)CreateComponent(index, typeof(OrderedDistanceToCameraComponent));
        component.orderNumber = newOrderNumber;
        component.sqrDistance = newSqrDistance;
        AddComponent(index, component);
    }

    /// <summary>
    /// For example, ReplaceOrderedDistanceToCamera(2, 16f) leaves orderNumber 2 and sqrDistance 16
    /// in the slot, adding the component if it was missing.
    /// </summary>
    public void ReplaceOrderedDistanceToCamera(int newOrderNumber, float newSqrDistance) {
        var index = ClientComponentsLookup.OrderedDistanceToCamera;
        var component = (OrderedDistanceToCameraComponent)CreateComponent(index, typeof(OrderedDistanceToCameraComponent));
        component.orderNumber = newOrderNumber;
        component.sqrDistance = newSqrDistance;
        ReplaceComponent(index, component);
    }

    public void RemoveOrderedDistanceToCamera() {
        RemoveComponent(ClientComponentsLookup.OrderedDistanceToCamera);
    }

    public OwnerIdComponent ownerId { get { return (OwnerIdComponent)GetComponent(ClientComponentsLookup.OwnerId); } }

    public bool hasOwnerId { get { return HasComponent(ClientComponentsLookup.OwnerId); } }

    /// <summary>
    /// Stores the CcgActorId in the component's Value field; AddComponent throws if an owner id is
    /// already attached.
    /// </summary>
    public void AddOwnerId(CcgActorId newValue) {
        var index = ClientComponentsLookup.OwnerId;
        var component = (OwnerIdComponent)CreateComponent(index, typeof(OwnerIdComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceOwnerId(CcgActorId newValue) {
        var index = ClientComponentsLookup.OwnerId;
        var component = (OwnerIdComponent)CreateComponent(index, typeof(OwnerIdComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveOwnerId() {
        RemoveComponent(ClientComponentsLookup.OwnerId);
    }

    public ParentComponent parent { get { return (ParentComponent)GetComponent(ClientComponentsLookup.Parent); } }

    public bool hasParent { get { return HasComponent(ClientComponentsLookup.Parent); } }

    /// <summary>
    /// Links this entity to another through a CcgEntityId value. Only the id is stored, so nothing
    /// here checks that the referenced entity exists.
    /// </summary>
    public void AddParent(CcgEntityId newValue) {
        var index = ClientComponentsLookup.Parent;
        var component = (ParentComponent)CreateComponent(index, typeof(ParentComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceParent(CcgEntityId newValue) {
        var index = ClientComponentsLookup.Parent;
        var component = (ParentComponent)CreateComponent(index, typeof(ParentComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveParent() {
        RemoveComponent(ClientComponentsLookup.Parent);
    }

    public PassiveShieldActivationSettingsComponent passiveShieldActivationSettings { get { return (PassiveShieldActivationSettingsComponent)GetComponent(ClientComponentsLookup.PassiveShieldActivationSettings); } }

    public bool hasPassiveShieldActivationSettings { get { return HasComponent(ClientComponentsLookup.PassiveShieldActivationSettings); } }

    /// <summary>
    /// The two hit point values are unsigned, so negatives cannot be passed; nothing here requires
    /// initialHitPoints to be at most maxHitPoints. The move-time and speed thresholds are stored
    /// unchecked.
    /// </summary>
    public void AddPassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold) {
        var index = ClientComponentsLookup.PassiveShieldActivationSettings;
        var component = (PassiveShieldActivationSettingsComponent)CreateComponent(index, typeof(PassiveShieldActivationSettingsComponent));
        component.initialHitPoints = newInitialHitPoints;
        component.maxHitPoints = newMaxHitPoints;
        component.timeWithoutMove = newTimeWithoutMove;
        component.speedThreshold = newSpeedThreshold;
        AddComponent(index, component);
    }

    public void ReplacePassiveShieldActivationSettings(uint newInitialHitPoints, uint newMaxHitPoints, float newTimeWithoutMove, float newSpeedThreshold) {
        var index = ClientComponentsLookup.PassiveShieldActivationSettings;
        var component = (PassiveShieldActivationSettingsComponent)CreateComponent(index, typeof(PassiveShieldActivationSettingsComponent));
        component.initialHitPoints = newInitialHitPoints;
        component.maxHitPoints = newMaxHitPoints;
        component.timeWithoutMove = newTimeWithoutMove;
        component.speedThreshold = newSpeedThreshold;
        ReplaceComponent(index, component);
    }

    public void RemovePassiveShieldActivationSettings() {
        RemoveComponent(ClientComponentsLookup.PassiveShieldActivationSettings);
    }

    /// <summary>
    /// Marker for the passive shield state, with the same change guard and pool-or-field fallback
    /// as the other flag properties.
    /// </summary>
    public bool isPassiveShield {
        get { return HasComponent(ClientComponentsLookup.PassiveShield); }
        set {
            if (value != isPassiveShield) {
                var componentIndex = ClientComponentsLookup.PassiveShield;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : passiveShieldComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    /// <summary>
    /// Marker flag for the PhysicalDamageAcceptor slot; setting the value it already has does
    /// nothing.
    /// </summary>
    public bool isPhysicalDamageAcceptor {
        get { return HasComponent(ClientComponentsLookup.PhysicalDamageAcceptor); }
        set {
            if (value != isPhysicalDamageAcceptor) {
                var componentIndex = ClientComponentsLookup.PhysicalDamageAcceptor;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : physicalDamageAcceptorComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    /// <summary>
    /// Marker flag for the Physics slot. It is separate from the data-carrying physics components
    /// below, and setting it does not add or remove any of them.
    /// </summary>
    public bool isPhysics {
        get { return HasComponent(ClientComponentsLookup.Physics); }
        set {
            if (value != isPhysics) {
                var componentIndex = ClientComponentsLookup.Physics;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : physicsComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    public PhysicsExternalForces physicsExternalForces { get { return (PhysicsExternalForces)GetComponent(ClientComponentsLookup.PhysicsExternalForces); } }

    public bool hasPhysicsExternalForces { get { return HasComponent(ClientComponentsLookup.PhysicsExternalForces); } }

    /// <summary>
    /// The list reference is stored, not copied, so later changes the caller makes to newForces
    /// show up in the component without any replace event. maxLateralSpeed is a Maybe, so the speed
    /// limit can be absent.
    /// </summary>
    public void AddPhysicsExternalForces(System.Collections.Generic.List<UnityEngine.Vector3> newForces, Maybe<float> newMaxLateralSpeed) {
        var index = ClientComponentsLookup.PhysicsExternalForces;
        var component = (PhysicsExternalForces)CreateComponent(index, typeof(PhysicsExternalForces));
        component.forces = newForces;
        component.maxLateralSpeed = newMaxLateralSpeed;
        AddComponent(index, component);
    }

    /// <summary>
    /// Passing the same list instance again still goes through ReplaceComponent with a freshly
    /// filled component object, which is one way to make changes made to the list in place visible
    /// through a replace.
    /// </summary>
    public void ReplacePhysicsExternalForces(System.Collections.Generic.List<UnityEngine.Vector3> newForces, Maybe<float> newMaxLateralSpeed) {
        var index = ClientComponentsLookup.PhysicsExternalForces;
        var component = (PhysicsExternalForces)CreateComponent(index, typeof(PhysicsExternalForces));
        component.forces = newForces;
        component.maxLateralSpeed = newMaxLateralSpeed;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsExternalForces() {
        RemoveComponent(ClientComponentsLookup.PhysicsExternalForces);
    }

    public PhysicsMoveBehaviourCollectionComponent physicsMoveBehaviourCollection { get { return (PhysicsMoveBehaviourCollectionComponent)GetComponent(ClientComponentsLookup.PhysicsMoveBehaviourCollection); } }

    public bool hasPhysicsMoveBehaviourCollection { get { return HasComponent(ClientComponentsLookup.PhysicsMoveBehaviourCollection); } }

    /// <summary>
    /// The dictionary maps each PhysicsMoveBehaviourKind to its IPhysicsMoveBehaviour and is stored
    /// by reference. Nothing here ensures it contains the kind held in the PhysicsMoveBehaviour
    /// component.
    /// </summary>
    public void AddPhysicsMoveBehaviourCollection(System.Collections.Generic.Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour> newBehaviours) {
        var index = ClientComponentsLookup.PhysicsMoveBehaviourCollection;
        var component = (PhysicsMoveBehaviourCollectionComponent)CreateComponent(index, typeof(PhysicsMoveBehaviourCollectionComponent));
        component.behaviours = newBehaviours;
        AddComponent(index, component);
    }

    public void ReplacePhysicsMoveBehaviourCollection(System.Collections.Generic.Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour> newBehaviours) {
        var index = ClientComponentsLookup.PhysicsMoveBehaviourCollection;
        var component = (PhysicsMoveBehaviourCollectionComponent)CreateComponent(index, typeof(PhysicsMoveBehaviourCollectionComponent));
        component.behaviours = newBehaviours;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsMoveBehaviourCollection() {
        RemoveComponent(ClientComponentsLookup.PhysicsMoveBehaviourCollection);
    }

    public PhysicsMoveBehaviourComponent physicsMoveBehaviour { get { return (PhysicsMoveBehaviourComponent)GetComponent(ClientComponentsLookup.PhysicsMoveBehaviour); } }

    public bool hasPhysicsMoveBehaviour { get { return HasComponent(ClientComponentsLookup.PhysicsMoveBehaviour); } }

    /// <summary>
    /// Stores only the chosen kind; the behaviour object for that kind lives in the
    /// PhysicsMoveBehaviourCollection component.
    /// </summary>
    public void AddPhysicsMoveBehaviour(PhysicsMoveBehaviourKind newBehaviourKind) {
        var index = ClientComponentsLookup.PhysicsMoveBehaviour;
        var component = (PhysicsMoveBehaviourComponent)CreateComponent(index, typeof(PhysicsMoveBehaviourComponent));
        component.behaviourKind = newBehaviourKind;
        AddComponent(index, component);
    }

    public void ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind newBehaviourKind) {
        var index = ClientComponentsLookup.PhysicsMoveBehaviour;
        var component = (PhysicsMoveBehaviourComponent)CreateComponent(index, typeof(PhysicsMoveBehaviourComponent));
        component.behaviourKind = newBehaviourKind;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsMoveBehaviour() {
        RemoveComponent(ClientComponentsLookup.PhysicsMoveBehaviour);
    }

    public PhysicsMoveSpeedFactorComponent physicsMoveSpeedFactor { get { return (PhysicsMoveSpeedFactorComponent)GetComponent(ClientComponentsLookup.PhysicsMoveSpeedFactor); } }

    public bool hasPhysicsMoveSpeedFactor { get { return HasComponent(ClientComponentsLookup.PhysicsMoveSpeedFactor); } }

    /// <summary>
    /// Stores two entity ids with the factor. No value is clamped, so a zero or negative factor is
    /// kept as given.
    /// </summary>
    public void AddPhysicsMoveSpeedFactor(CcgEntityId newParent, CcgEntityId newTarget, float newSpeedFactor) {
        var index = ClientComponentsLookup.PhysicsMoveSpeedFactor;
        var component = (PhysicsMoveSpeedFactorComponent)CreateComponent(index, typeof(PhysicsMoveSpeedFactorComponent));
        component.parent = newParent;
        component.target = newTarget;
        component.speedFactor = newSpeedFactor;
        AddComponent(index, component);
    }

    public void ReplacePhysicsMoveSpeedFactor(CcgEntityId newParent, CcgEntityId newTarget, float newSpeedFactor) {
        var index = ClientComponentsLookup.PhysicsMoveSpeedFactor;
        var component = (PhysicsMoveSpeedFactorComponent)CreateComponent(index, typeof(PhysicsMoveSpeedFactorComponent));
        component.parent = newParent;
        component.target = newTarget;
        component.speedFactor = newSpeedFactor;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsMoveSpeedFactor() {
        RemoveComponent(ClientComponentsLookup.PhysicsMoveSpeedFactor);
    }

    public PhysicsRootComponent physicsRoot { get { return (PhysicsRootComponent)GetComponent(ClientComponentsLookup.PhysicsRoot); } }

    public bool hasPhysicsRoot { get { return HasComponent(ClientComponentsLookup.PhysicsRoot); } }

    /// <summary>
    /// The array and the count are stored as separate values, and nothing here checks count against
    /// children.Length. The array is kept by reference, not copied.
    /// </summary>
    public void AddPhysicsRoot(PhysicsPartHolder[] newChildren, int newCount) {
        var index = ClientComponentsLookup.PhysicsRoot;
        var component = (PhysicsRootComponent)CreateComponent(index, typeof(PhysicsRootComponent));
        component.children = newChildren;
        component.count = newCount;
        AddComponent(index, component);
    }

    public void ReplacePhysicsRoot(PhysicsPartHolder[] newChildren, int newCount) {
        var index = ClientComponentsLookup.PhysicsRoot;
        var component = (PhysicsRootComponent)CreateComponent(index, typeof(PhysicsRootComponent));
        component.children = newChildren;
        component.count = newCount;
        ReplaceComponent(index, component);
    }

    public void RemovePhysicsRoot() {
        RemoveComponent(ClientComponentsLookup.PhysicsRoot);
    }

    /// <summary>
    /// Marker flag for the PhysicsUnderExternalForces slot. It is set apart from
    /// PhysicsExternalForces, so the flag and the force data are not tied together here.
    /// </summary>
    public bool isPhysicsUnderExternalForces {
        get { return HasComponent(ClientComponentsLookup.PhysicsUnderExternalForces); }
        set {
            if (value != isPhysicsUnderExternalForces) {
                var componentIndex = ClientComponentsLookup.PhysicsUnderExternalForces;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : physicsUnderExternalForcesComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    /// <summary>
    /// Marker flag for the PlayerControlRole slot. Like the other flags, it is added from the pool
    /// or the fallback field only when the value actually changes.
    /// </summary>
    public bool isPlayerControlRole {
        get { return HasComponent(ClientComponentsLookup.PlayerControlRole); }
        set {
            if (value != isPlayerControlRole) {
                var componentIndex = ClientComponentsLookup.PlayerControlRole;
                if (value) {
                    var componentPool = GetComponentPool(componentIndex);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : playerControlRoleComponent;

                    AddComponent(componentIndex, component);
                } else {
                    RemoveComponent(componentIndex);
                }
            }
        }
    }

    /// <summary>
    /// Returns the live component, so writing to position.value directly changes the entity without
    /// any replace event; use ReplacePosition when listeners must see the change.
    /// </summary>
    public PositionComponent position { get { return (PositionComponent)GetComponent(ClientComponentsLookup.Position); } }

    public bool hasPosition { get { return HasComponent(ClientComponentsLookup.Position); } }

    public void AddPosition(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Vector3 is a struct, so the component keeps its own copy of newValue and later changes to
    /// the caller's variable do not reach it.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Position;
        var component = (PositionComponent)CreateComponent(index, typeof(PositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws if there is no position to remove, so guard with hasPosition when absence is
    /// possible.
    /// </summary>
    public void RemovePosition() {
        RemoveComponent(ClientComponentsLookup.Position);
    }
}
