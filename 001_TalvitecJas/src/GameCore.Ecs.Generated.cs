/*
 * Gives ClientEntity typed read, add, replace and remove operations for a set of Entitas
 * components, each tied to a fixed slot index in ClientComponentsLookup. For a data component, the
 * property casts whatever sits in the slot to its concrete type and the has-property tests the
 * slot. Add and Replace obtain an instance through CreateComponent, fill every field and hand it
 * to the base Entity, while Remove clears the slot. AimPointFocused and AimTargetLocked carry no
 * data and are switched on and off through a bool property instead. Callers must check the
 * has-property before reading, and must choose Add or Replace by whether the slot is already
 * filled, because Entitas throws on the wrong choice.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network;



public sealed partial class ClientEntity : Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    #region Actor

    // Fills a fresh ActorComponent with the actor id. CreateComponent may return an instance
    // popped from this slot's pool instead of a new one, so the field is always assigned here and
    // never relied on. Entitas AddComponent throws if the entity already has an Actor component or
    // is no longer enabled, so use ReplaceActor when the slot may already be filled.
    public void AddActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId) {
        var index = ClientComponentsLookup.Actor;
        // The cast holds only because the slot index and the type given to CreateComponent name
        // the same component. If ClientComponentsLookup.Actor pointed at another component's slot,
        // an instance popped from that pool would fail this cast.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent));
        component.ActorId = newActorId;
        AddComponent(index, component);
    }

    // Works whether or not an Actor component is present. Entitas adds the component to an empty
    // slot, or swaps it in and raises the replaced event that groups and reactive systems observe.
    // The previous instance goes back to the pool. Because a new instance is built on every call,
    // a component reference read before this call is stale afterwards, and a later Create may
    // reuse it for another entity.
    public void ReplaceActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId) {
        var index = ClientComponentsLookup.Actor;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent));
        component.ActorId = newActorId;
        ReplaceComponent(index, component);
    }

    // Entitas throws when the slot is empty, so callers must know the component is present. The
    // removed instance returns to the slot's pool, and a later AddActor or ReplaceActor call can
    // pop it again.
    public void RemoveActor() {
        RemoveComponent(ClientComponentsLookup.Actor);
    }

    #endregion

    #region AiAbilityTarget

    // GetComponent throws in Entitas when the slot is empty, so guard reads with
    // hasAiAbilityTarget. The getter returns the live component, and assigning its fields directly
    // changes the entity's state without raising any replaced event.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent aiAbilityTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent)GetComponent(ClientComponentsLookup.AiAbilityTarget); } }
    public bool hasAiAbilityTarget { get { return HasComponent(ClientComponentsLookup.AiAbilityTarget); } }

    // Stores a reference to the Unity Transform, not a snapshot of its position, so reads through
    // aiAbilityTarget follow the object as it moves. The same Transform object stays referenced
    // until the component is replaced or removed.
    public void AddAiAbilityTarget(Transform newTransform) {
        var index = ClientComponentsLookup.AiAbilityTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent));
        component.transform = newTransform;
        AddComponent(index, component);
    }

    // Calling this every frame with the same Transform still builds a new component and raises a
    // replaced event each time. That is only needed when the target object itself changes.
    public void ReplaceAiAbilityTarget(Transform newTransform) {
        var index = ClientComponentsLookup.AiAbilityTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent));
        component.transform = newTransform;
        ReplaceComponent(index, component);
    }

    public void RemoveAiAbilityTarget() {
        RemoveComponent(ClientComponentsLookup.AiAbilityTarget);
    }

    #endregion

    #region AiBehaviour

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent aiBehaviour { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent)GetComponent(ClientComponentsLookup.AiBehaviour); } }
    public bool hasAiBehaviour { get { return HasComponent(ClientComponentsLookup.AiBehaviour); } }

    // Stores the IAiController by reference. If one controller instance is passed to several
    // entities, all of them share it, and state kept inside it is common to those entities.
    public void AddAiBehaviour(IAiController newController) {
        var index = ClientComponentsLookup.AiBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent));
        component.controller = newController;
        AddComponent(index, component);
    }

    public void ReplaceAiBehaviour(IAiController newController) {
        var index = ClientComponentsLookup.AiBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent));
        component.controller = newController;
        ReplaceComponent(index, component);
    }

    public void RemoveAiBehaviour() {
        RemoveComponent(ClientComponentsLookup.AiBehaviour);
    }

    #endregion

    #region AiBrain

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent aiBrain { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)GetComponent(ClientComponentsLookup.AiBrain); } }
    public bool hasAiBrain { get { return HasComponent(ClientComponentsLookup.AiBrain); } }

    // Records the owning actor's id. Add throws if the entity already has the component, while
    // Replace adds or swaps, the same contract as the Actor pair above.
    public void AddAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId) {
        var index = ClientComponentsLookup.AiBrain;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent));
        component.ownerId = newOwnerId;
        AddComponent(index, component);
    }

    public void ReplaceAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId) {
        var index = ClientComponentsLookup.AiBrain;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent));
        component.ownerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    public void RemoveAiBrain() {
        RemoveComponent(ClientComponentsLookup.AiBrain);
    }

    #endregion

    #region AiCheckTime

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent aiCheckTime { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent)GetComponent(ClientComponentsLookup.AiCheckTime); } }
    public bool hasAiCheckTime { get { return HasComponent(ClientComponentsLookup.AiCheckTime); } }

    // Stores the float exactly as given, with no clamping, so a negative or NaN value is kept.
    // Example: calling ReplaceAiCheckTime with 0.1 and then 0.2 over two frames builds two
    // components and raises two replaced events, and the first instance returns to the pool on the
    // second call.
    public void AddAiCheckTime(float newTimeSinceLastCheck) {
        var index = ClientComponentsLookup.AiCheckTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent));
        component.timeSinceLastCheck = newTimeSinceLastCheck;
        AddComponent(index, component);
    }

    public void ReplaceAiCheckTime(float newTimeSinceLastCheck) {
        var index = ClientComponentsLookup.AiCheckTime;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent));
        component.timeSinceLastCheck = newTimeSinceLastCheck;
        ReplaceComponent(index, component);
    }

    public void RemoveAiCheckTime() {
        RemoveComponent(ClientComponentsLookup.AiCheckTime);
    }

    #endregion

    #region AiLookTarget

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent aiLookTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent)GetComponent(ClientComponentsLookup.AiLookTarget); } }
    public bool hasAiLookTarget { get { return HasComponent(ClientComponentsLookup.AiLookTarget); } }

    // Vector3 is a struct, so the look position is copied into the component, and later changes to
    // the caller's variable do not reach it.
    public void AddAiLookTarget(Vector3 newLookPosition) {
        var index = ClientComponentsLookup.AiLookTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent));
        component.lookPosition = newLookPosition;
        AddComponent(index, component);
    }

    public void ReplaceAiLookTarget(Vector3 newLookPosition) {
        var index = ClientComponentsLookup.AiLookTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent));
        component.lookPosition = newLookPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveAiLookTarget() {
        RemoveComponent(ClientComponentsLookup.AiLookTarget);
    }

    #endregion

    #region AiNetworkSync

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent aiNetworkSync { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)GetComponent(ClientComponentsLookup.AiNetworkSync); } }
    public bool hasAiNetworkSync { get { return HasComponent(ClientComponentsLookup.AiNetworkSync); } }

    // Both ints are written on every call, so an instance reused from the pool never keeps a value
    // from its earlier owner. To change only one of them, pass the current other value, e.g.
    // ReplaceAiNetworkSync(aiNetworkSync.lastSyncNodeId, 7) updates just lastControllingAgent to
    // 7.
    public void AddAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent) {
        var index = ClientComponentsLookup.AiNetworkSync;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent));
        component.lastSyncNodeId = newLastSyncNodeId;
        component.lastControllingAgent = newLastControllingAgent;
        AddComponent(index, component);
    }

    // Requires no prior component. On an empty slot it behaves like AddAiNetworkSync, so callers
    // that cannot tell whether sync data exists yet can use this alone.
    public void ReplaceAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent) {
        var index = ClientComponentsLookup.AiNetworkSync;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent));
        component.lastSyncNodeId = newLastSyncNodeId;
        component.lastControllingAgent = newLastControllingAgent;
        ReplaceComponent(index, component);
    }

    public void RemoveAiNetworkSync() {
        RemoveComponent(ClientComponentsLookup.AiNetworkSync);
    }

    #endregion

    #region AimBoundingBox

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent aimBoundingBox { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent)GetComponent(ClientComponentsLookup.AimBoundingBox); } }
    public bool hasAimBoundingBox { get { return HasComponent(ClientComponentsLookup.AimBoundingBox); } }

    // Holds the IAimBoundingBoxView by reference. The component reflects whatever that view object
    // reports at read time, not a copy taken when this method ran.
    public void AddAimBoundingBox(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.IAimBoundingBoxView newBoundingBox) {
        var index = ClientComponentsLookup.AimBoundingBox;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent));
        component.boundingBox = newBoundingBox;
        AddComponent(index, component);
    }

    public void ReplaceAimBoundingBox(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.IAimBoundingBoxView newBoundingBox) {
        var index = ClientComponentsLookup.AimBoundingBox;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent));
        component.boundingBox = newBoundingBox;
        ReplaceComponent(index, component);
    }

    public void RemoveAimBoundingBox() {
        RemoveComponent(ClientComponentsLookup.AimBoundingBox);
    }

    #endregion

    #region AimCrosshair

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent aimCrosshair { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent)GetComponent(ClientComponentsLookup.AimCrosshair); } }
    public bool hasAimCrosshair { get { return HasComponent(ClientComponentsLookup.AimCrosshair); } }

    // The crosshair position is a Vector3 value copied on assignment. Each later move needs
    // ReplaceAimCrosshair, or a direct field write, which raises no event.
    public void AddAimCrosshair(Vector3 newPosition) {
        var index = ClientComponentsLookup.AimCrosshair;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent));
        component.position = newPosition;
        AddComponent(index, component);
    }

    public void ReplaceAimCrosshair(Vector3 newPosition) {
        var index = ClientComponentsLookup.AimCrosshair;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent));
        component.position = newPosition;
        ReplaceComponent(index, component);
    }

    public void RemoveAimCrosshair() {
        RemoveComponent(ClientComponentsLookup.AimCrosshair);
    }

    #endregion

    #region AimMultipleTargets

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent aimMultipleTargets { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)GetComponent(ClientComponentsLookup.AimMultipleTargets); } }
    public bool hasAimMultipleTargets { get { return HasComponent(ClientComponentsLookup.AimMultipleTargets); } }

    // The list is stored by reference and not copied. Later Add or Clear calls on the caller's
    // list change the component's entries silently, without a replaced event, and a null list is
    // stored as null.
    public void AddAimMultipleTargets(List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries) {
        var index = ClientComponentsLookup.AimMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent));
        component.entries = newEntries;
        AddComponent(index, component);
    }

    // Passing the same list object that is already stored still builds a new component and raises
    // a replaced event. Observers see a change even though the entries are the same object.
    public void ReplaceAimMultipleTargets(List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries) {
        var index = ClientComponentsLookup.AimMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent));
        component.entries = newEntries;
        ReplaceComponent(index, component);
    }

    public void RemoveAimMultipleTargets() {
        RemoveComponent(ClientComponentsLookup.AimMultipleTargets);
    }

    #endregion

    #region AimPoint

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent aimPoint { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)GetComponent(ClientComponentsLookup.AimPoint); } }
    public bool hasAimPoint { get { return HasComponent(ClientComponentsLookup.AimPoint); } }

    // AimPoint keeps a single Vector3 copied by value. Reading aimPoint.value after a Replace
    // gives the new point, while any earlier component reference still holds the old one.
    public void AddAimPoint(Vector3 newValue) {
        var index = ClientComponentsLookup.AimPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceAimPoint(Vector3 newValue) {
        var index = ClientComponentsLookup.AimPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveAimPoint() {
        RemoveComponent(ClientComponentsLookup.AimPoint);
    }

    #endregion

    #region AimPointFocused

    // AimPointFocused is a flag: the component's presence is the whole state, and the getter only
    // tests the slot.
    public bool isAimPointFocused {
        get { return HasComponent(ClientComponentsLookup.AimPointFocused); }
        set {
            // This comparison makes repeated sets do nothing. Without it, setting true twice would
            // call AddComponent on an occupied slot, and setting false when the flag is absent
            // would call RemoveComponent on an empty slot, and Entitas throws in both cases.
            if (value != isAimPointFocused) {
                var index = ClientComponentsLookup.AimPointFocused;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Pops a pooled instance when the pool has one, and otherwise uses
                    // aimPointFocusedComponent. Nothing is written to the instance before it is
                    // added, so the flag carries no per-entity data from this call.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : aimPointFocusedComponent;

                    AddComponent(index, component);
                } else {
                    // Removal returns the instance to this slot's pool. The next set to true pops
                    // it first, so toggling the flag on and off reuses it.
                    RemoveComponent(index);
                }
            }
        }
    }

    #endregion

    #region AimPointProvider

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent aimPointProvider { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent)GetComponent(ClientComponentsLookup.AimPointProvider); } }
    public bool hasAimPointProvider { get { return HasComponent(ClientComponentsLookup.AimPointProvider); } }

    // The IAimPointProvider is stored by reference. The entity keeps pointing at that provider
    // object until the component is replaced or removed.
    public void AddAimPointProvider(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.IAimPointProvider newProvider) {
        var index = ClientComponentsLookup.AimPointProvider;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent));
        component.provider = newProvider;
        AddComponent(index, component);
    }

    public void ReplaceAimPointProvider(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.IAimPointProvider newProvider) {
        var index = ClientComponentsLookup.AimPointProvider;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent));
        component.provider = newProvider;
        ReplaceComponent(index, component);
    }

    public void RemoveAimPointProvider() {
        RemoveComponent(ClientComponentsLookup.AimPointProvider);
    }

    #endregion

    #region AimScreenRect

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent aimScreenRect { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent)GetComponent(ClientComponentsLookup.AimScreenRect); } }
    public bool hasAimScreenRect { get { return HasComponent(ClientComponentsLookup.AimScreenRect); } }

    // Rect is a Unity struct, so the rectangle is copied into AimRect. Note that this field is
    // capitalised, unlike the other components' fields here.
    public void AddAimScreenRect(Rect newAimRect) {
        var index = ClientComponentsLookup.AimScreenRect;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent));
        component.AimRect = newAimRect;
        AddComponent(index, component);
    }

    public void ReplaceAimScreenRect(Rect newAimRect) {
        var index = ClientComponentsLookup.AimScreenRect;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent));
        component.AimRect = newAimRect;
        ReplaceComponent(index, component);
    }

    public void RemoveAimScreenRect() {
        RemoveComponent(ClientComponentsLookup.AimScreenRect);
    }

    #endregion

    #region AimTarget

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent aimTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)GetComponent(ClientComponentsLookup.AimTarget); } }
    public bool hasAimTarget { get { return HasComponent(ClientComponentsLookup.AimTarget); } }

    // All three fields are set together so a pooled instance keeps none from before. aimPointIndex
    // is a byte, so an int index must be narrowed first, e.g. an unchecked (byte)300 wraps to 44
    // before it reaches this method.
    public void AddAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex) {
        var index = ClientComponentsLookup.AimTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        component.aimPointIndex = newAimPointIndex;
        AddComponent(index, component);
    }

    // Replacing the target swaps in a new component, and the previous one returns to the pool.
    // Code that cached aimTarget must read it again to see the new id, zone and index.
    public void ReplaceAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex) {
        var index = ClientComponentsLookup.AimTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        component.aimPointIndex = newAimPointIndex;
        ReplaceComponent(index, component);
    }

    public void RemoveAimTarget() {
        RemoveComponent(ClientComponentsLookup.AimTarget);
    }

    #endregion

    #region AimTargetLocked

    // Same flag pattern as isAimPointFocused: presence means locked. Sets that match the current
    // state are ignored, and clearing returns the instance to the pool.
    public bool isAimTargetLocked {
        get { return HasComponent(ClientComponentsLookup.AimTargetLocked); }
        set {
            if (value != isAimTargetLocked) {
                var index = ClientComponentsLookup.AimTargetLocked;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Takes a pooled instance if available, otherwise aimTargetLockedComponent. No
                    // fields are assigned before AddComponent.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : aimTargetLockedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    #endregion

    #region AimToSceneNode

    // The property and methods use the name AimToSceneNodeCommand, while the surrounding region is
    // named AimToSceneNode. Search by the property name when tracing where it is read.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent aimToSceneNodeCommand { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent)GetComponent(ClientComponentsLookup.AimToSceneNodeCommand); } }
    public bool hasAimToSceneNodeCommand { get { return HasComponent(ClientComponentsLookup.AimToSceneNodeCommand); } }

    // The hierarchy id and tag are both assigned on every Add and Replace, so a pooled instance
    // never keeps either value from an earlier use.
    public void AddAimToSceneNodeCommand(Talvitec.Jas.Shared.Hierarchy.HierarchyId newId, Talvitec.Jas.Shared.Hierarchy.HierarchyNodeTag newTag) {
        var index = ClientComponentsLookup.AimToSceneNodeCommand;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent));
        component.id = newId;
        component.tag = newTag;
        AddComponent(index, component);
    }

    public void ReplaceAimToSceneNodeCommand(Talvitec.Jas.Shared.Hierarchy.HierarchyId newId, Talvitec.Jas.Shared.Hierarchy.HierarchyNodeTag newTag) {
        var index = ClientComponentsLookup.AimToSceneNodeCommand;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent));
        component.id = newId;
        component.tag = newTag;
        ReplaceComponent(index, component);
    }

    public void RemoveAimToSceneNodeCommand() {
        RemoveComponent(ClientComponentsLookup.AimToSceneNodeCommand);
    }

    #endregion

    #region AnalyticsClient

    // Only read access appears in this region. The getter casts the slot's contents and throws via
    // Entitas when the slot is empty, so read it only after hasAnalyticsClient returns true.
    public Talvitec.Jas.Shared.AnalyticsClientComponent analyticsClient { get { return (Talvitec.Jas.Shared.AnalyticsClientComponent)GetComponent(ClientComponentsLookup.AnalyticsClient); } }
    // Tests the slot without touching the component. It is the guard to use before
    // analyticsClient, since reading an empty slot throws.
    public bool hasAnalyticsClient { get { return HasComponent(ClientComponentsLookup.AnalyticsClient); } }

    #endregion

}
