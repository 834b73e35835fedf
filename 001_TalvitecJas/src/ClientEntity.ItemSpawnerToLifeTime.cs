/*
 * Gives the client entity typed access to a set of gameplay components: an item spawner, jump and
 * leaper ability state, the last known server state, a last position, the last spawned character,
 * a leave-game flag and a lifetime. Every member maps to a fixed integer slot from
 * ClientComponentsLookup and goes through the Entitas entity API, which stores each component
 * under that index. The Add and Replace methods get an instance from CreateComponent, which reuses
 * a pooled instance when there is one. They fill every field from the arguments, then pass the
 * instance to AddComponent or ReplaceComponent so that groups and observers see the change. Add
 * expects the slot to be empty, Replace works whether it is empty or filled, and Remove expects it
 * to be filled.
 */
using Entitas;

using UnityEngine;

using JumpAbilityStateComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump.JumpAbilityStateComponent;
using LastKnownServerStateComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.LastKnownServerStateComponent;
using LastPositionComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastPositionComponent;
using LastSpawnedCharacterComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastSpawnedCharacterComponent;
using LeaperAbilityComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAbilityComponent;
using LeaperAbilityStoppedComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAbilityStoppedComponent;
using LeaperAimingStateComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAimingStateComponent;
using LeaperGuidelineTargetComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Guidelines.LeaperGuidelineTargetComponent;
using LeaperJumpStateComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperJumpStateComponent;
using LeaperRemoteTrackComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperRemoteTrackComponent;
using LifeTimeComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.LifeTimeComponent;

public sealed partial class ClientEntity {

    /// <summary>
    /// All five values arrive as replication field wrappers (StringField, UintField, FloatField,
    /// BoolField), not raw values, and are stored as they are. The instance from CreateComponent
    /// may be a pooled one that still holds old values, so every field must be assigned here. A
    /// field added to ItemSpawnerComponent but not set in this method would keep whatever the last
    /// user of that pooled instance left in it.
    /// </summary>
    public void ReplaceItemSpawner(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newLifeTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newCanBeAttackedByAlly, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSpawnDelay) {
        var index = ClientComponentsLookup.ItemSpawner;
        // The cast holds only while the ItemSpawner slot is registered for ItemSpawnerComponent.
        // When the pool for that index is empty, CreateComponent builds a new instance of the
        // given type.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent));
        component.assetName = newAssetName;
        component.hitPoints = newHitPoints;
        component.lifeTime = newLifeTime;
        component.canBeAttackedByAlly = newCanBeAttackedByAlly;
        component.spawnDelay = newSpawnDelay;
        // If the entity has no item spawner yet, ReplaceComponent adds this one. Otherwise it
        // swaps in the new instance and returns the old one to the pool. It raises a replace event
        // even when the values are unchanged.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// In Entitas, removing a component the entity does not have throws, so callers check for it
    /// first. The removed instance goes back to the pool for CreateComponent to reuse.
    /// </summary>
    public void RemoveItemSpawner() {
        RemoveComponent(ClientComponentsLookup.ItemSpawner);
    }

    /// <summary>
    /// GetComponent throws in Entitas when the slot is empty, so check hasJumpAbilityState first.
    /// The getter returns the live instance, and writing its fields directly raises no change
    /// event, so use ReplaceJumpAbilityState to make observers react.
    /// </summary>
    public JumpAbilityStateComponent jumpAbilityState { get { return (JumpAbilityStateComponent)GetComponent(ClientComponentsLookup.JumpAbilityState); } }
    public bool hasJumpAbilityState { get { return HasComponent(ClientComponentsLookup.JumpAbilityState); } }

    /// <summary>
    /// AddComponent throws if the entity already has a jump state. For example, a first call
    /// succeeds and a second fails, so later updates must go through ReplaceJumpAbilityState.
    /// </summary>
    public void AddJumpAbilityState(bool newIsCanJumpAgain, float newGravity, float newJumpSpeed, float newTimeInJump, float newFallGravityMul) {
        var index = ClientComponentsLookup.JumpAbilityState;
        var component = (JumpAbilityStateComponent)CreateComponent(index, typeof(JumpAbilityStateComponent));
        component.isCanJumpAgain = newIsCanJumpAgain;
        component.gravity = newGravity;
        component.jumpSpeed = newJumpSpeed;
        component.timeInJump = newTimeInJump;
        component.fallGravityMul = newFallGravityMul;
        AddComponent(index, component);
    }

    /// <summary>
    /// Example: on an entity without jump state this adds one carrying the five values. On an
    /// entity that has one, the previous instance is returned to the pool and this new one takes
    /// its slot.
    /// </summary>
    public void ReplaceJumpAbilityState(bool newIsCanJumpAgain, float newGravity, float newJumpSpeed, float newTimeInJump, float newFallGravityMul) {
        var index = ClientComponentsLookup.JumpAbilityState;
        var component = (JumpAbilityStateComponent)CreateComponent(index, typeof(JumpAbilityStateComponent));
        component.isCanJumpAgain = newIsCanJumpAgain;
        component.gravity = newGravity;
        component.jumpSpeed = newJumpSpeed;
        component.timeInJump = newTimeInJump;
        component.fallGravityMul = newFallGravityMul;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Afterwards hasJumpAbilityState is false, and the jumpAbilityState getter would throw until
    /// the component is added again.
    /// </summary>
    public void RemoveJumpAbilityState() {
        RemoveComponent(ClientComponentsLookup.JumpAbilityState);
    }

    /// <summary>
    /// Holds a single uint. The getter casts whatever is stored at the LastKnownServerState index,
    /// so it must be guarded by hasLastKnownServerState.
    /// </summary>
    public LastKnownServerStateComponent lastKnownServerState { get { return (LastKnownServerStateComponent)GetComponent(ClientComponentsLookup.LastKnownServerState); } }
    public bool hasLastKnownServerState { get { return HasComponent(ClientComponentsLookup.LastKnownServerState); } }

    /// <summary>
    /// Fails in Entitas if the value is already present. Use ReplaceLastKnownServerState to move it
    /// to a newer number.
    /// </summary>
    public void AddLastKnownServerState(uint newValue) {
        var index = ClientComponentsLookup.LastKnownServerState;
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing with the same uint still fires the replace event, so reactive systems run again.
    /// </summary>
    public void ReplaceLastKnownServerState(uint newValue) {
        var index = ClientComponentsLookup.LastKnownServerState;
        var component = (LastKnownServerStateComponent)CreateComponent(index, typeof(LastKnownServerStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLastKnownServerState() {
        RemoveComponent(ClientComponentsLookup.LastKnownServerState);
    }

    /// <summary>
    /// Vector3 is a struct, so the stored position is a copy. Changing the caller's vector later
    /// does not affect the component.
    /// </summary>
    public LastPositionComponent lastPosition { get { return (LastPositionComponent)GetComponent(ClientComponentsLookup.LastPosition); } }
    public bool hasLastPosition { get { return HasComponent(ClientComponentsLookup.LastPosition); } }

    /// <summary>
    /// Adds the first position. A second call on the same entity throws, so per-frame updates
    /// belong in ReplaceLastPosition.
    /// </summary>
    public void AddLastPosition(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.LastPosition;
        var component = (LastPositionComponent)CreateComponent(index, typeof(LastPositionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not a position exists, which makes it the usual call for values written
    /// repeatedly.
    /// </summary>
    public void ReplaceLastPosition(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.LastPosition;
        var component = (LastPositionComponent)CreateComponent(index, typeof(LastPositionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveLastPosition() {
        RemoveComponent(ClientComponentsLookup.LastPosition);
    }

    /// <summary>
    /// Holds two identifiers, a CcgEntityId and a BlueprintId, that are always set together by the
    /// methods below.
    /// </summary>
    public LastSpawnedCharacterComponent lastSpawnedCharacter { get { return (LastSpawnedCharacterComponent)GetComponent(ClientComponentsLookup.LastSpawnedCharacter); } }
    public bool hasLastSpawnedCharacter { get { return HasComponent(ClientComponentsLookup.LastSpawnedCharacter); } }

    /// <summary>
    /// Both ids are copied into a possibly pooled instance. Both must be assigned so that no stale
    /// id from an earlier use survives.
    /// </summary>
    public void AddLastSpawnedCharacter(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterEntityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterMetaId) {
        var index = ClientComponentsLookup.LastSpawnedCharacter;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces both ids together. No method here updates only one of them.
    /// </summary>
    public void ReplaceLastSpawnedCharacter(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newCharacterEntityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterMetaId) {
        var index = ClientComponentsLookup.LastSpawnedCharacter;
        var component = (LastSpawnedCharacterComponent)CreateComponent(index, typeof(LastSpawnedCharacterComponent));
        component.characterEntityId = newCharacterEntityId;
        component.characterMetaId = newCharacterMetaId;
        ReplaceComponent(index, component);
    }

    public void RemoveLastSpawnedCharacter() {
        RemoveComponent(ClientComponentsLookup.LastSpawnedCharacter);
    }

    /// <summary>
    /// Carries the seventeen leaper settings. As with every getter here, check hasLeaperAbility
    /// before reading.
    /// </summary>
    public LeaperAbilityComponent leaperAbility { get { return (LeaperAbilityComponent)GetComponent(ClientComponentsLookup.LeaperAbility); } }
    public bool hasLeaperAbility { get { return HasComponent(ClientComponentsLookup.LeaperAbility); } }

    /// <summary>
    /// Arguments are positional, and ten of them share the FloatField type, so callers must keep
    /// this order exactly. Swapping, for example, minJumpHeight and maxJumpHeight still compiles
    /// but stores them in the wrong fields. The UintField group (two damage values and two source
    /// ids) carries the same risk.
    /// </summary>
    public void AddLeaperAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelayBeforeJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTurnSpeedBeforeJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDisableAimToTarget, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCollisionDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCollisionRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinJumpHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMaxJumpHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newJumpDistance, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinJumpDistance, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newJumpLateralSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAoeDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAoeRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newAoeIgnoreObstacles, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAoeVfx, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newBlockInputTimeAfterJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCollisionDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAoeDamageSourceId) {
        var index = ClientComponentsLookup.LeaperAbility;
        var component = (LeaperAbilityComponent)CreateComponent(index, typeof(LeaperAbilityComponent));
        component.delayBeforeJump = newDelayBeforeJump;
        component.turnSpeedBeforeJump = newTurnSpeedBeforeJump;
        component.disableAimToTarget = newDisableAimToTarget;
        component.collisionDamage = newCollisionDamage;
        component.collisionRadius = newCollisionRadius;
        component.minJumpHeight = newMinJumpHeight;
        component.maxJumpHeight = newMaxJumpHeight;
        component.jumpDistance = newJumpDistance;
        component.minJumpDistance = newMinJumpDistance;
        component.jumpLateralSpeed = newJumpLateralSpeed;
        component.aoeDamage = newAoeDamage;
        component.aoeRadius = newAoeRadius;
        component.aoeIgnoreObstacles = newAoeIgnoreObstacles;
        component.aoeVfx = newAoeVfx;
        component.blockInputTimeAfterJump = newBlockInputTimeAfterJump;
        component.collisionDamageSourceId = newCollisionDamageSourceId;
        component.aoeDamageSourceId = newAoeDamageSourceId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same seventeen assignments as AddLeaperAbility, ending in ReplaceComponent instead. Any
    /// field added to the component must be set in both methods, or a pooled instance keeps its old
    /// value.
    /// </summary>
    public void ReplaceLeaperAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDelayBeforeJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTurnSpeedBeforeJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newDisableAimToTarget, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCollisionDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newCollisionRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinJumpHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMaxJumpHeight, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newJumpDistance, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newMinJumpDistance, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newJumpLateralSpeed, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAoeDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAoeRadius, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField newAoeIgnoreObstacles, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAoeVfx, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newBlockInputTimeAfterJump, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCollisionDamageSourceId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAoeDamageSourceId) {
        var index = ClientComponentsLookup.LeaperAbility;
        var component = (LeaperAbilityComponent)CreateComponent(index, typeof(LeaperAbilityComponent));
        component.delayBeforeJump = newDelayBeforeJump;
        component.turnSpeedBeforeJump = newTurnSpeedBeforeJump;
        component.disableAimToTarget = newDisableAimToTarget;
        component.collisionDamage = newCollisionDamage;
        component.collisionRadius = newCollisionRadius;
        component.minJumpHeight = newMinJumpHeight;
        component.maxJumpHeight = newMaxJumpHeight;
        component.jumpDistance = newJumpDistance;
        component.minJumpDistance = newMinJumpDistance;
        component.jumpLateralSpeed = newJumpLateralSpeed;
        component.aoeDamage = newAoeDamage;
        component.aoeRadius = newAoeRadius;
        component.aoeIgnoreObstacles = newAoeIgnoreObstacles;
        component.aoeVfx = newAoeVfx;
        component.blockInputTimeAfterJump = newBlockInputTimeAfterJump;
        component.collisionDamageSourceId = newCollisionDamageSourceId;
        component.aoeDamageSourceId = newAoeDamageSourceId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes every leaper setting at once. The instance is pooled and its field values are
    /// overwritten on its next use.
    /// </summary>
    public void RemoveLeaperAbility() {
        RemoveComponent(ClientComponentsLookup.LeaperAbility);
    }

    /// <summary>
    /// Holds a single uint activation number. Presence of the component, not just its value, is
    /// what HasComponent reports.
    /// </summary>
    public LeaperAbilityStoppedComponent leaperAbilityStopped { get { return (LeaperAbilityStoppedComponent)GetComponent(ClientComponentsLookup.LeaperAbilityStopped); } }
    public bool hasLeaperAbilityStopped { get { return HasComponent(ClientComponentsLookup.LeaperAbilityStopped); } }

    /// <summary>
    /// Throws if a stopped marker is already on the entity. To record a later activation number,
    /// use ReplaceLeaperAbilityStopped.
    /// </summary>
    public void AddLeaperAbilityStopped(uint newActivationNumber) {
        var index = ClientComponentsLookup.LeaperAbilityStopped;
        var component = (LeaperAbilityStoppedComponent)CreateComponent(index, typeof(LeaperAbilityStoppedComponent));
        component.activationNumber = newActivationNumber;
        AddComponent(index, component);
    }

    /// <summary>
    /// Example: if the stored number is 3 and this is called with 4, the slot now holds 4 and
    /// replace observers are notified.
    /// </summary>
    public void ReplaceLeaperAbilityStopped(uint newActivationNumber) {
        var index = ClientComponentsLookup.LeaperAbilityStopped;
        var component = (LeaperAbilityStoppedComponent)CreateComponent(index, typeof(LeaperAbilityStoppedComponent));
        component.activationNumber = newActivationNumber;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clearing the marker makes hasLeaperAbilityStopped false again.
    /// </summary>
    public void RemoveLeaperAbilityStopped() {
        RemoveComponent(ClientComponentsLookup.LeaperAbilityStopped);
    }

    /// <summary>
    /// Holds one float named delay. Read it only after hasLeaperAimingState is true.
    /// </summary>
    public LeaperAimingStateComponent leaperAimingState { get { return (LeaperAimingStateComponent)GetComponent(ClientComponentsLookup.LeaperAimingState); } }
    public bool hasLeaperAimingState { get { return HasComponent(ClientComponentsLookup.LeaperAimingState); } }

    /// <summary>
    /// Adds the aiming state with its initial delay. Calling it again without removing first
    /// throws.
    /// </summary>
    public void AddLeaperAimingState(float newDelay) {
        var index = ClientComponentsLookup.LeaperAimingState;
        var component = (LeaperAimingStateComponent)CreateComponent(index, typeof(LeaperAimingStateComponent));
        component.delay = newDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this to change the delay while aiming continues. Each call allocates or pops a fresh
    /// instance rather than editing the current one.
    /// </summary>
    public void ReplaceLeaperAimingState(float newDelay) {
        var index = ClientComponentsLookup.LeaperAimingState;
        var component = (LeaperAimingStateComponent)CreateComponent(index, typeof(LeaperAimingStateComponent));
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveLeaperAimingState() {
        RemoveComponent(ClientComponentsLookup.LeaperAimingState);
    }

    /// <summary>
    /// Stores one destination as a Vector3 copy.
    /// </summary>
    public LeaperGuidelineTargetComponent leaperGuidelineTarget { get { return (LeaperGuidelineTargetComponent)GetComponent(ClientComponentsLookup.LeaperGuidelineTarget); } }
    public bool hasLeaperGuidelineTarget { get { return HasComponent(ClientComponentsLookup.LeaperGuidelineTarget); } }

    /// <summary>
    /// Adds the first destination. Later moves of the target go through
    /// ReplaceLeaperGuidelineTarget.
    /// </summary>
    public void AddLeaperGuidelineTarget(UnityEngine.Vector3 newDestinationPosition) {
        var index = ClientComponentsLookup.LeaperGuidelineTarget;
        var component = (LeaperGuidelineTargetComponent)CreateComponent(index, typeof(LeaperGuidelineTargetComponent));
        component.destinationPosition = newDestinationPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the destination and notifies observers even if the position is identical.
    /// </summary>
    public void ReplaceLeaperGuidelineTarget(UnityEngine.Vector3 newDestinationPosition) {
        var index = ClientComponentsLookup.LeaperGuidelineTarget;
        var component = (LeaperGuidelineTargetComponent)CreateComponent(index, typeof(LeaperGuidelineTargetComponent));
        component.destinationPosition = newDestinationPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveLeaperGuidelineTarget() {
        RemoveComponent(ClientComponentsLookup.LeaperGuidelineTarget);
    }

    /// <summary>
    /// Keeps originalGravity next to gravity, so both values travel in the same component and are
    /// always written together by the methods below.
    /// </summary>
    public LeaperJumpStateComponent leaperJumpState { get { return (LeaperJumpStateComponent)GetComponent(ClientComponentsLookup.LeaperJumpState); } }
    public bool hasLeaperJumpState { get { return HasComponent(ClientComponentsLookup.LeaperJumpState); } }

    /// <summary>
    /// All four fields are assigned before AddComponent, so observers never see a half-filled jump
    /// state.
    /// </summary>
    public void AddLeaperJumpState(float newOriginalGravity, float newGravity, float newMoveDistance, UnityEngine.Vector3 newLastPosition) {
        var index = ClientComponentsLookup.LeaperJumpState;
        var component = (LeaperJumpStateComponent)CreateComponent(index, typeof(LeaperJumpStateComponent));
        component.originalGravity = newOriginalGravity;
        component.gravity = newGravity;
        component.moveDistance = newMoveDistance;
        component.lastPosition = newLastPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Same four assignments as the Add method, differing only in the final call.
    /// </summary>
    public void ReplaceLeaperJumpState(float newOriginalGravity, float newGravity, float newMoveDistance, UnityEngine.Vector3 newLastPosition) {
        var index = ClientComponentsLookup.LeaperJumpState;
        var component = (LeaperJumpStateComponent)CreateComponent(index, typeof(LeaperJumpStateComponent));
        component.originalGravity = newOriginalGravity;
        component.gravity = newGravity;
        component.moveDistance = newMoveDistance;
        component.lastPosition = newLastPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveLeaperJumpState() {
        RemoveComponent(ClientComponentsLookup.LeaperJumpState);
    }

    /// <summary>
    /// Stores the last PhysicsMoveBehaviourKind seen.
    /// </summary>
    public LeaperRemoteTrackComponent leaperRemoteTrack { get { return (LeaperRemoteTrackComponent)GetComponent(ClientComponentsLookup.LeaperRemoteTrack); } }
    public bool hasLeaperRemoteTrack { get { return HasComponent(ClientComponentsLookup.LeaperRemoteTrack); } }

    /// <summary>
    /// Throws if the entity already tracks a move behaviour kind.
    /// </summary>
    public void AddLeaperRemoteTrack(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newLastMoveBehaviourKind) {
        var index = ClientComponentsLookup.LeaperRemoteTrack;
        var component = (LeaperRemoteTrackComponent)CreateComponent(index, typeof(LeaperRemoteTrackComponent));
        component.lastMoveBehaviourKind = newLastMoveBehaviourKind;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this to record a changed behaviour kind on an entity that may or may not already be
    /// tracked.
    /// </summary>
    public void ReplaceLeaperRemoteTrack(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourKind newLastMoveBehaviourKind) {
        var index = ClientComponentsLookup.LeaperRemoteTrack;
        var component = (LeaperRemoteTrackComponent)CreateComponent(index, typeof(LeaperRemoteTrackComponent));
        component.lastMoveBehaviourKind = newLastMoveBehaviourKind;
        ReplaceComponent(index, component);
    }

    public void RemoveLeaperRemoteTrack() {
        RemoveComponent(ClientComponentsLookup.LeaperRemoteTrack);
    }

    /// <summary>
    /// A flag component with no data: true means the LeaveGameRequest slot is filled, false means
    /// it is empty.
    /// </summary>
    public bool isLeaveGameRequest {
        get { return HasComponent(ClientComponentsLookup.LeaveGameRequest); }
        set {
            // Skipping the call when the value is unchanged avoids AddComponent throwing on a
            // second true, or RemoveComponent throwing on a second false.
            if (value != isLeaveGameRequest) {
                var index = ClientComponentsLookup.LeaveGameRequest;
                if (value) {
                    // Reuses a pooled instance for the flag index when one exists, instead of
                    // going through CreateComponent.
                    var componentPool = GetComponentPool(index);
                    // With an empty pool, the leaveGameRequestComponent instance is used instead.
                    // Since the flag carries no data, any instance works.
                    var component = componentPool.Count > 0
                        ? componentPool.Pop()
                        : leaveGameRequestComponent;

                    AddComponent(index, component);
                } else {
                    // The removed instance is pushed to the pool, so the next set to true pops it
                    // back.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Holds a single float value. GetComponent throws when it is absent, so guard with
    /// hasLifeTime.
    /// </summary>
    public LifeTimeComponent lifeTime { get { return (LifeTimeComponent)GetComponent(ClientComponentsLookup.LifeTime); } }
    public bool hasLifeTime { get { return HasComponent(ClientComponentsLookup.LifeTime); } }

    /// <summary>
    /// The only lifetime mutator here. It throws in Entitas if the entity already has a lifetime,
    /// so call it once per entity or remove the component first.
    /// </summary>
    public void AddLifeTime(float newValue) {
        var index = ClientComponentsLookup.LifeTime;
        var component = (LifeTimeComponent)CreateComponent(index, typeof(LifeTimeComponent));
        component.value = newValue;
        AddComponent(index, component);
    }
}
