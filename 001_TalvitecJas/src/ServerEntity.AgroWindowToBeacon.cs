public sealed partial class ServerEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity
{
    // Attaches a new AgroWindow component holding the given list of time slices. In Entitas,
    // AddComponent throws if the entity already has this component, so use ReplaceAgroWindow when
    // it may already be present.
    public void AddAgroWindow(System.Collections.Generic.LinkedList<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroTimeSlice> newAgro) {
        // The lookup index is the component's slot in the entity's component array and selects
        // which pool CreateComponent draws from, so Add, Replace and Remove must all use the same
        // index.
        var index = ServerComponentsLookup.AgroWindow;
        // CreateComponent may hand back a recycled instance from the pool for this index. Such an
        // instance still carries the values it had before, which is why the next line overwrites
        // every field before the component is attached.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroWindowComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroWindowComponent));
        // LinkedList is a reference type, so the component keeps the caller's list itself rather
        // than a copy. Later edits to that list are visible through the component without a
        // Replace call, and they raise no change event.
        component.agro = newAgro;
        // Attaching only after the field is set means any listener reacting to the add already
        // sees the populated component.
        AddComponent(index, component);
    }

    // Builds a fresh or pooled component instead of editing the current one in place. In Entitas,
    // ReplaceComponent adds the component when it is absent, and when one is present it swaps it
    // in and returns the old instance to the pool. Callers can therefore use this method whether
    // or not the entity already has an AgroWindow.
    public void ReplaceAgroWindow(System.Collections.Generic.LinkedList<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroTimeSlice> newAgro) {
        var index = ServerComponentsLookup.AgroWindow;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroWindowComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroWindowComponent));
        component.agro = newAgro;
        // Swapping in a whole new instance, rather than mutating the old one, is what makes
        // Entitas raise a replace event that groups and reactive systems can observe.
        ReplaceComponent(index, component);
    }

    // In Entitas, RemoveComponent throws when the component is absent, so guard with a presence
    // check if the entity may not have it.
    public void RemoveAgroWindow() {
        RemoveComponent(ServerComponentsLookup.AgroWindow);
    }

    // Casts the stored component to its concrete type. In Entitas, GetComponent throws when the
    // component is absent, so check hasAiAssignBehaviour first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent aiAssignBehaviour { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent)GetComponent(ServerComponentsLookup.AiAssignBehaviour); } }
    // This is only a presence test on the component slot and says nothing about the behaviour
    // value it holds.
    public bool hasAiAssignBehaviour { get { return HasComponent(ServerComponentsLookup.AiAssignBehaviour); } }

    // The behaviour is wrapped in a Maybe, so the component can exist while carrying no behaviour
    // name. In that case hasAiAssignBehaviour is still true, and callers must inspect the Maybe
    // itself to find out whether a name is set.
    public void AddAiAssignBehaviour(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newBehaviour) {
        var index = ServerComponentsLookup.AiAssignBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent));
        component.behaviour = newBehaviour;
        AddComponent(index, component);
    }

    // Each field is set on the possibly pooled instance before the swap, so no value left over
    // from an earlier use of that instance remains on it.
    public void ReplaceAiAssignBehaviour(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newBehaviour) {
        var index = ServerComponentsLookup.AiAssignBehaviour;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent));
        component.behaviour = newBehaviour;
        ReplaceComponent(index, component);
    }

    // Removing the component clears the request entirely. This differs from replacing it with an
    // empty Maybe, which keeps the component present.
    public void RemoveAiAssignBehaviour() {
        RemoveComponent(ServerComponentsLookup.AiAssignBehaviour);
    }

    // Returns the AiBrain component cast to its concrete type. Because GetComponent throws when
    // the component is missing, read hasAiBrain first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent aiBrain { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)GetComponent(ServerComponentsLookup.AiBrain); } }
    public bool hasAiBrain { get { return HasComponent(ServerComponentsLookup.AiBrain); } }

    // Attaches an AiBrain component that records the given actor id as its ownerId. Add throws if
    // an AiBrain is already present, so use Replace when changing the owner of an existing brain.
    public void AddAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId) {
        var index = ServerComponentsLookup.AiBrain;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent));
        component.ownerId = newOwnerId;
        AddComponent(index, component);
    }

    // Changing the owner goes through a new component instance, so anything watching AiBrain
    // replacements is notified.
    public void ReplaceAiBrain(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newOwnerId) {
        var index = ServerComponentsLookup.AiBrain;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent));
        component.ownerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    public void RemoveAiBrain() {
        RemoveComponent(ServerComponentsLookup.AiBrain);
    }

    // Gives access to the two sync counters stored on the entity. Check hasAiNetworkSync before
    // reading, since GetComponent throws when the component is absent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent aiNetworkSync { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)GetComponent(ServerComponentsLookup.AiNetworkSync); } }
    public bool hasAiNetworkSync { get { return HasComponent(ServerComponentsLookup.AiNetworkSync); } }

    // Both integers are written on every add, so a pooled instance never keeps a lastSyncNodeId or
    // lastControllingAgent from a previous owner. For example, with arguments 7 and 2 the
    // component ends up holding exactly 7 and 2, whatever it held before it was pooled.
    public void AddAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent) {
        var index = ServerComponentsLookup.AiNetworkSync;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent));
        component.lastSyncNodeId = newLastSyncNodeId;
        component.lastControllingAgent = newLastControllingAgent;
        AddComponent(index, component);
    }

    // Both counters must be passed even when only one of them changes. To bump only
    // lastSyncNodeId, pass the current lastControllingAgent back in unchanged.
    public void ReplaceAiNetworkSync(int newLastSyncNodeId, int newLastControllingAgent) {
        var index = ServerComponentsLookup.AiNetworkSync;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent));
        component.lastSyncNodeId = newLastSyncNodeId;
        component.lastControllingAgent = newLastControllingAgent;
        ReplaceComponent(index, component);
    }

    public void RemoveAiNetworkSync() {
        RemoveComponent(ServerComponentsLookup.AiNetworkSync);
    }

    // Flag property whose value is simply whether the component is present. Setting true adds the
    // component and setting false removes it.
    public bool isAiPreventAutoSpawnOnServer {
        get { return HasComponent(ServerComponentsLookup.AiPreventAutoSpawnOnServer); }
        set {
            // Comparing with the current state first makes assignment idempotent. Setting true on
            // an entity that already has the flag does nothing, and setting false on one without
            // it does nothing, so the AddComponent and RemoveComponent calls below can never throw
            // for a duplicate add or a missing remove.
            if (value != isAiPreventAutoSpawnOnServer) {
                var index = ServerComponentsLookup.AiPreventAutoSpawnOnServer;
                if (value) {
                    // The flag component carries no data, so no field is ever assigned to it.
                    var componentPool = GetComponentPool(index);
                    // Reuses an instance from the pool when one is available. When the pool is
                    // empty it falls back to the aiPreventAutoSpawnOnServerComponent instance,
                    // because a component with no fields has no state that could differ between
                    // entities.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : aiPreventAutoSpawnOnServerComponent;

                    // Adding still goes through AddComponent, so the flag raises the same added
                    // event as a data component would.
                    AddComponent(index, component);
                } else {
                    // Unlike the Remove methods of data components, this branch is reached only
                    // when the flag is set, because of the comparison above.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Returns the AimMultipleTargets component. Reading it when the component is absent throws, so
    // check hasAimMultipleTargets first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent aimMultipleTargets { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)GetComponent(ServerComponentsLookup.AimMultipleTargets); } }
    public bool hasAimMultipleTargets { get { return HasComponent(ServerComponentsLookup.AimMultipleTargets); } }

    // The list is stored by reference. Editing entries afterwards changes the component's contents
    // silently, while passing a different list through Replace raises a change event.
    public void AddAimMultipleTargets(System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries) {
        var index = ServerComponentsLookup.AimMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent));
        // This assignment overwrites any list a pooled instance was still pointing to, so entries
        // never leak from an earlier use of the instance.
        component.entries = newEntries;
        AddComponent(index, component);
    }

    public void ReplaceAimMultipleTargets(System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetEntry> newEntries) {
        var index = ServerComponentsLookup.AimMultipleTargets;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent));
        component.entries = newEntries;
        ReplaceComponent(index, component);
    }

    public void RemoveAimMultipleTargets() {
        RemoveComponent(ServerComponentsLookup.AimMultipleTargets);
    }

    // Returns the AimPoint component. Reading it when absent throws in Entitas.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent aimPoint { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)GetComponent(ServerComponentsLookup.AimPoint); } }
    public bool hasAimPoint { get { return HasComponent(ServerComponentsLookup.AimPoint); } }

    // Vector3 is a value type, so the component stores its own copy of the point. Later changes to
    // the caller's variable do not affect the stored aim point.
    public void AddAimPoint(UnityEngine.Vector3 newValue) {
        var index = ServerComponentsLookup.AimPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent));
        // Assigning the whole vector overwrites every coordinate of a recycled instance. For
        // example, an old value of (1,2,3) becomes exactly the new point.
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceAimPoint(UnityEngine.Vector3 newValue) {
        var index = ServerComponentsLookup.AimPoint;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveAimPoint() {
        RemoveComponent(ServerComponentsLookup.AimPoint);
    }

    // Returns the AimTarget component. Check hasAimTarget before reading, since GetComponent
    // throws when the component is missing.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent aimTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)GetComponent(ServerComponentsLookup.AimTarget); } }
    public bool hasAimTarget { get { return HasComponent(ServerComponentsLookup.AimTarget); } }

    // Records the target entity id, the aim zone kind and an aim point index. Because the index is
    // a byte, it can only take values from 0 to 255.
    public void AddAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex) {
        var index = ServerComponentsLookup.AimTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        // All three fields are written before the component is attached, so a reused instance
        // cannot keep the zone or index of a previous target.
        component.aimPointIndex = newAimPointIndex;
        AddComponent(index, component);
    }

    // All three values must be supplied on every replace. To change only the zone, pass the
    // current id and aimPointIndex back in.
    public void ReplaceAimTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newId, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimZoneKind newAimZone, byte newAimPointIndex) {
        var index = ServerComponentsLookup.AimTarget;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        component.aimPointIndex = newAimPointIndex;
        ReplaceComponent(index, component);
    }

    public void RemoveAimTarget() {
        RemoveComponent(ServerComponentsLookup.AimTarget);
    }

    // Returns the AnimatableObject component. Reading it when the component is absent throws in
    // Entitas.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent animatableObject { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)GetComponent(ServerComponentsLookup.AnimatableObject); } }
    public bool hasAnimatableObject { get { return HasComponent(ServerComponentsLookup.AnimatableObject); } }

    // Stores the string id as given. Nothing here checks it for null or empty, so whatever is
    // passed is attached.
    public void AddAnimatableObject(string newId) {
        var index = ServerComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    public void ReplaceAnimatableObject(string newId) {
        var index = ServerComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    public void RemoveAnimatableObject() {
        RemoveComponent(ServerComponentsLookup.AnimatableObject);
    }

    // Returns the component holding the replicated animator state, set time and command index.
    // Check hasAnimatorStateViewController before reading.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent animatorStateViewController { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)GetComponent(ServerComponentsLookup.AnimatorStateViewController); } }
    public bool hasAnimatorStateViewController { get { return HasComponent(ServerComponentsLookup.AnimatorStateViewController); } }

    // Takes the three replication field values and writes each one onto the component before
    // attaching it, so no field of a pooled instance keeps an old value.
    public void AddAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx) {
        var index = ServerComponentsLookup.AnimatorStateViewController;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent));
        component.stateHash = newStateHash;
        component.setTime = newSetTime;
        component.commandIdx = newCommandIdx;
        AddComponent(index, component);
    }

    // All three field values must be supplied on every replace. To update only stateHash, pass the
    // current setTime and commandIdx back in.
    public void ReplaceAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx) {
        var index = ServerComponentsLookup.AnimatorStateViewController;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent));
        component.stateHash = newStateHash;
        component.setTime = newSetTime;
        component.commandIdx = newCommandIdx;
        ReplaceComponent(index, component);
    }

    public void RemoveAnimatorStateViewController() {
        RemoveComponent(ServerComponentsLookup.AnimatorStateViewController);
    }

    // Returns the AnnihilationPerkDescription component. Reading it when absent throws, so check
    // hasAnnihilationPerkDescription first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent annihilationPerkDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent)GetComponent(ServerComponentsLookup.AnnihilationPerkDescription); } }
    public bool hasAnnihilationPerkDescription { get { return HasComponent(ServerComponentsLookup.AnnihilationPerkDescription); } }

    // Stores two float modifiers and an integer extra stack count exactly as passed. No range
    // check is applied here, so zero or negative values are attached unchanged.
    public void AddAnnihilationPerkDescription(float newStackDamageMod, float newStackActivationThresholdMod, int newStackAdditionalCount) {
        var index = ServerComponentsLookup.AnnihilationPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent));
        component.stackDamageMod = newStackDamageMod;
        component.stackActivationThresholdMod = newStackActivationThresholdMod;
        component.stackAdditionalCount = newStackAdditionalCount;
        AddComponent(index, component);
    }

    // The replacement must carry all three values. Anything not passed again is lost, because a
    // new instance takes the place of the old one.
    public void ReplaceAnnihilationPerkDescription(float newStackDamageMod, float newStackActivationThresholdMod, int newStackAdditionalCount) {
        var index = ServerComponentsLookup.AnnihilationPerkDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent));
        component.stackDamageMod = newStackDamageMod;
        component.stackActivationThresholdMod = newStackActivationThresholdMod;
        component.stackAdditionalCount = newStackAdditionalCount;
        ReplaceComponent(index, component);
    }

    public void RemoveAnnihilationPerkDescription() {
        RemoveComponent(ServerComponentsLookup.AnnihilationPerkDescription);
    }

    // Returns the AssistsStatistic component. Check hasAssistsStatistic before reading, since
    // GetComponent throws when the component is missing.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent assistsStatistic { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent)GetComponent(ServerComponentsLookup.AssistsStatistic); } }
    public bool hasAssistsStatistic { get { return HasComponent(ServerComponentsLookup.AssistsStatistic); } }

    // total and the per-blueprint dictionary are stored side by side. Nothing here keeps total
    // equal to the sum of the dictionary's values, so callers must keep the two consistent
    // themselves.
    public void AddAssistsStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.AssistsStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent));
        component.total = newTotal;
        // The dictionary is stored by reference, so incrementing a count in it later updates the
        // component without raising a replace event.
        component.statistics = newStatistics;
        AddComponent(index, component);
    }

    public void ReplaceAssistsStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.AssistsStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(index, component);
    }

    public void RemoveAssistsStatistic() {
        RemoveComponent(ServerComponentsLookup.AssistsStatistic);
    }

    // Returns the AutoDeactivate component. Reading it when absent throws in Entitas.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent autoDeactivate { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent)GetComponent(ServerComponentsLookup.AutoDeactivate); } }
    public bool hasAutoDeactivate { get { return HasComponent(ServerComponentsLookup.AutoDeactivate); } }

    // Both times are stored as given, and nothing here relates them to each other. For example,
    // passing 2 and 5 stores timeTillDeactivation 2 and fullTime 5.
    public void AddAutoDeactivate(float newTimeTillDeactivation, float newFullTime) {
        var index = ServerComponentsLookup.AutoDeactivate;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent));
        component.timeTillDeactivation = newTimeTillDeactivation;
        component.fullTime = newFullTime;
        AddComponent(index, component);
    }

    // Both times must be supplied on every replace. To update only timeTillDeactivation, pass the
    // current fullTime back in unchanged.
    public void ReplaceAutoDeactivate(float newTimeTillDeactivation, float newFullTime) {
        var index = ServerComponentsLookup.AutoDeactivate;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent));
        component.timeTillDeactivation = newTimeTillDeactivation;
        component.fullTime = newFullTime;
        ReplaceComponent(index, component);
    }

    public void RemoveAutoDeactivate() {
        RemoveComponent(ServerComponentsLookup.AutoDeactivate);
    }

    // Flag property where presence alone is the value. It follows the same pattern as
    // isAiPreventAutoSpawnOnServer, but on its own component index.
    public bool isAutoReplicationApplied {
        get { return HasComponent(ServerComponentsLookup.AutoReplicationApplied); }
        set {
            // The early comparison means repeated assignments of the same value cause no add or
            // remove and raise no events.
            if (value != isAutoReplicationApplied) {
                var index = ServerComponentsLookup.AutoReplicationApplied;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Reuses a pooled instance when one exists, and otherwise falls back to the
                    // autoReplicationAppliedComponent instance. Since the flag holds no fields,
                    // that instance can be attached as it is.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : autoReplicationAppliedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Returns the BeaconCapturedStatistic component. Check hasBeaconCapturedStatistic before
    // reading, since GetComponent throws when the component is absent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent beaconCapturedStatistic { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent)GetComponent(ServerComponentsLookup.BeaconCapturedStatistic); } }
    public bool hasBeaconCapturedStatistic { get { return HasComponent(ServerComponentsLookup.BeaconCapturedStatistic); } }

    // Has the same shape as AssistsStatistic: a total plus a dictionary keyed by blueprint id. The
    // dictionary is kept by reference, and its values are not checked against total.
    public void AddBeaconCapturedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.BeaconCapturedStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        AddComponent(index, component);
    }

    // A new instance with both the total and the dictionary replaces the old one. To keep the
    // existing dictionary, pass that same reference back in.
    public void ReplaceBeaconCapturedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.BeaconCapturedStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(index, component);
    }

    public void RemoveBeaconCapturedStatistic() {
        RemoveComponent(ServerComponentsLookup.BeaconCapturedStatistic);
    }

    // Returns the Beacon component holding the beacon id. Reading it when absent throws in
    // Entitas.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent beacon { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)GetComponent(ServerComponentsLookup.Beacon); } }
    public bool hasBeacon { get { return HasComponent(ServerComponentsLookup.Beacon); } }

    // The id is an unsigned integer and is stored as given. Add throws if the entity already has a
    // Beacon component.
    public void AddBeacon(uint newId) {
        var index = ServerComponentsLookup.Beacon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    // Re-identifying a beacon goes through a new component instance, so systems that react to
    // Beacon replacements see the change.
    public void ReplaceBeacon(uint newId) {
        var index = ServerComponentsLookup.Beacon;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    // Removing the component takes the id off the entity, and hasBeacon turns false. Like the
    // other Remove methods, it throws in Entitas if no Beacon component is present.
    public void RemoveBeacon() {
        RemoveComponent(ServerComponentsLookup.Beacon);
    }
}
