public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Typed read of the Ability component. Entitas GetComponent throws when the component is
    // absent, so callers test hasAbility first; the cast relies on the
    // ClientComponentsLookup.Ability index always holding an AbilityComponent, which the Add and
    // Replace methods below guarantee.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent ability { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)GetComponent(ClientComponentsLookup.Ability); } }
    // Cheap presence test by lookup index. Systems should call it before reading ability or before
    // choosing between AddAbility (which throws if the component is already there) and
    // ReplaceAbility (which works either way).
    public bool hasAbility { get { return HasComponent(ClientComponentsLookup.Ability); } }

    // Attaches a new Ability component holding an ability id and the BlueprintId of the character
    // it belongs to. Entitas AddComponent throws if the entity already has this index, so use
    // ReplaceAbility when the component may already exist.
    public void AddAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.Ability;
        // CreateComponent pops a pooled instance for this index when one is available and only
        // constructs a new one otherwise, so the returned object may still carry values from an
        // earlier owner.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent));
        // Both fields are written before the component is attached because a pooled instance could
        // still hold stale abilityId and characterId values; leaving one unset would leak the
        // previous entity's data.
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // Adding last means listeners and groups notified by AddComponent already see fully filled
        // fields.
        AddComponent(index, component);
    }

    // Add-or-update for Ability. ReplaceComponent adds the component when it is missing; when it
    // is present, the old instance is swapped out and handed back to the pool. Example: after
    // AddAbility(a, c1) and then ReplaceAbility(b, c2), the entity holds (b, c2) and the first
    // instance can be reused by a later CreateComponent.
    public void ReplaceAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.Ability;
        // A fresh or pooled instance is built each time rather than the current one being mutated,
        // so the replaced event carries distinct previous and new components.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        // Fires the replaced notification, or the added one if the entity had no Ability yet.
        ReplaceComponent(index, component);
    }

    public void RemoveAbility() {
        // Throws if the entity has no Ability component; the removed instance goes back to the
        // pool, so references read earlier through ability should not be held past this call.
        RemoveComponent(ClientComponentsLookup.Ability);
    }

    // Typed access to the description object stored under AbilityDescription; check
    // hasAbilityDescription first, since reading an absent component throws.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent abilityDescription { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent)GetComponent(ClientComponentsLookup.AbilityDescription); } }
    public bool hasAbilityDescription { get { return HasComponent(ClientComponentsLookup.AbilityDescription); } }

    // Stores an IAbilityDescription reference as the component's Value. The component wraps the
    // reference and does not duplicate the object behind it, so the caller and the entity share
    // that object.
    public void AddAbilityDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityDescription newValue) {
        var index = ClientComponentsLookup.AbilityDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent));
        // Value is overwritten unconditionally, which clears whatever a pooled instance held
        // before.
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Same add-or-swap pattern as ReplaceAbility, for the description reference.
    public void ReplaceAbilityDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityDescription newValue) {
        var index = ClientComponentsLookup.AbilityDescription;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent));
        component.Value = newValue;
        // The previous wrapper returns to the pool; the IAbilityDescription it pointed to is not
        // touched.
        ReplaceComponent(index, component);
    }

    // Throws when no AbilityDescription is attached; callers that are not sure guard with
    // hasAbilityDescription.
    public void RemoveAbilityDescription() {
        RemoveComponent(ClientComponentsLookup.AbilityDescription);
    }

    // Reads the component holding an IAbilityGuideline view; it throws when absent, so
    // hasAbilityGuideline gates it.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent abilityGuideline { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent)GetComponent(ClientComponentsLookup.AbilityGuideline); } }
    public bool hasAbilityGuideline { get { return HasComponent(ClientComponentsLookup.AbilityGuideline); } }

    // Attaches the guideline view reference. A second Add on an entity that already has one
    // throws, so code that may run twice should use ReplaceAbilityGuideline.
    public void AddAbilityGuideline(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.IAbilityGuideline newView) {
        var index = ClientComponentsLookup.AbilityGuideline;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent));
        // The view field is assigned even when the argument is null, so a pooled instance never
        // keeps an older view.
        component.view = newView;
        AddComponent(index, component);
    }

    // Swaps in a new guideline view or adds it if missing; the displaced wrapper is recycled by
    // the pool.
    public void ReplaceAbilityGuideline(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.IAbilityGuideline newView) {
        var index = ClientComponentsLookup.AbilityGuideline;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent));
        component.view = newView;
        ReplaceComponent(index, component);
    }

    // Removes only the component wrapper; whatever the view object itself does on removal is left
    // to code reacting to the removed event.
    public void RemoveAbilityGuideline() {
        RemoveComponent(ClientComponentsLookup.AbilityGuideline);
    }

    // Typed read of the stop-callback holder; hasAbilityStopOnClientCallback must be true or the
    // read throws.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent abilityStopOnClientCallback { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent)GetComponent(ClientComponentsLookup.AbilityStopOnClientCallback); } }
    public bool hasAbilityStopOnClientCallback { get { return HasComponent(ClientComponentsLookup.AbilityStopOnClientCallback); } }

    // Registers an IAbilityStopOnClientCallback on the entity. Only one callback slot exists per
    // entity, so a second registration must go through Replace, and Add throws if one is already
    // present.
    public void AddAbilityStopOnClientCallback(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityStopOnClientCallback newCallback) {
        var index = ClientComponentsLookup.AbilityStopOnClientCallback;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent));
        // Overwrites any callback left in a pooled instance, so a recycled component never invokes
        // an earlier entity's callback.
        component.callback = newCallback;
        AddComponent(index, component);
    }

    // Changes the stop callback in place of the old one, or adds it when none is set; the earlier
    // holder returns to the pool.
    public void ReplaceAbilityStopOnClientCallback(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityStopOnClientCallback newCallback) {
        var index = ClientComponentsLookup.AbilityStopOnClientCallback;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent));
        component.callback = newCallback;
        ReplaceComponent(index, component);
    }

    // Drops the stop callback; throws if none was registered.
    public void RemoveAbilityStopOnClientCallback() {
        RemoveComponent(ClientComponentsLookup.AbilityStopOnClientCallback);
    }

    // Typed read of the use-callback holder, mirroring the stop-callback accessor; guard with
    // hasAbilityUseOnClientCallback.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent abilityUseOnClientCallback { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent)GetComponent(ClientComponentsLookup.AbilityUseOnClientCallback); } }
    public bool hasAbilityUseOnClientCallback { get { return HasComponent(ClientComponentsLookup.AbilityUseOnClientCallback); } }

    // Registers an IAbilityUseOnClientCallback. As with every Add here, calling it twice without a
    // Remove in between throws.
    public void AddAbilityUseOnClientCallback(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityUseOnClientCallback newCallback) {
        var index = ClientComponentsLookup.AbilityUseOnClientCallback;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent));
        // Written before AddComponent so that observers of the added event find the callback
        // already set.
        component.callback = newCallback;
        AddComponent(index, component);
    }

    // Add-or-swap for the use callback; a pooled instance is filled, then exchanged with the
    // current one.
    public void ReplaceAbilityUseOnClientCallback(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.IAbilityUseOnClientCallback newCallback) {
        var index = ClientComponentsLookup.AbilityUseOnClientCallback;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent));
        component.callback = newCallback;
        ReplaceComponent(index, component);
    }

    // Clears the use callback; throws when none exists.
    public void RemoveAbilityUseOnClientCallback() {
        RemoveComponent(ClientComponentsLookup.AbilityUseOnClientCallback);
    }

    // Reads the Acceleration component, whose Value is a UnityEngine.Vector3; it throws if absent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent acceleration { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent)GetComponent(ClientComponentsLookup.Acceleration); } }
    public bool hasAcceleration { get { return HasComponent(ClientComponentsLookup.Acceleration); } }

    // Vector3 is a struct, so the argument is stored by value and later changes to the caller's
    // variable do not reach the component.
    public void AddAcceleration(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Acceleration;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent));
        component.Value = newValue;
        AddComponent(index, component);
    }

    // Updating acceleration each frame should use this method rather than Add, which throws once
    // the component exists. Example: AddAcceleration(Vector3.zero) followed by
    // ReplaceAcceleration(new Vector3(0, -9.81f, 0)) leaves Value at (0, -9.81, 0).
    public void ReplaceAcceleration(UnityEngine.Vector3 newValue) {
        var index = ClientComponentsLookup.Acceleration;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent));
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if Acceleration is not attached.
    public void RemoveAcceleration() {
        RemoveComponent(ClientComponentsLookup.Acceleration);
    }

    // Typed read of the ActivateByAbility data (slot, ability id, character id); guard with
    // hasActivateByAbility.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent activateByAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)GetComponent(ClientComponentsLookup.ActivateByAbility); } }
    public bool hasActivateByAbility { get { return HasComponent(ClientComponentsLookup.ActivateByAbility); } }

    // Attaches three values at once: an int ability slot, an AbilityId and a BlueprintId. All
    // three are written so that no field of a pooled instance survives from its previous use.
    public void AddActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.ActivateByAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    // Replaces all three fields together; there is no way to update one field alone without
    // supplying the others again, so callers pass the current values for the fields they keep.
    public void ReplaceActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ClientComponentsLookup.ActivateByAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    // Throws when ActivateByAbility is missing.
    public void RemoveActivateByAbility() {
        RemoveComponent(ClientComponentsLookup.ActivateByAbility);
    }

    // Reads the ActivatedInThisFrame component and its uint activationNumber; check
    // hasActivatedInThisFrame first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent activatedInThisFrame { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent)GetComponent(ClientComponentsLookup.ActivatedInThisFrame); } }
    public bool hasActivatedInThisFrame { get { return HasComponent(ClientComponentsLookup.ActivatedInThisFrame); } }

    // Stores a uint activation number. Because Add throws on an existing component, code that may
    // mark the entity twice in one frame should use Replace or test hasActivatedInThisFrame before
    // calling.
    public void AddActivatedInThisFrame(uint newActivationNumber) {
        var index = ClientComponentsLookup.ActivatedInThisFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent));
        component.activationNumber = newActivationNumber;
        AddComponent(index, component);
    }

    // Overwrites the stored activation number or adds the component when it is absent; the old
    // instance is recycled.
    public void ReplaceActivatedInThisFrame(uint newActivationNumber) {
        var index = ClientComponentsLookup.ActivatedInThisFrame;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent));
        component.activationNumber = newActivationNumber;
        ReplaceComponent(index, component);
    }

    // Throws if the entity was not marked with ActivatedInThisFrame.
    public void RemoveActivatedInThisFrame() {
        RemoveComponent(ClientComponentsLookup.ActivatedInThisFrame);
    }

    // Reads the Activation component, which holds activation and deactivation numbers and times as
    // replication field types; guard with hasActivation.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent activation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent)GetComponent(ClientComponentsLookup.Activation); } }
    public bool hasActivation { get { return HasComponent(ClientComponentsLookup.Activation); } }

    // Takes two UintField and two FloatField values and writes each into the matching field before
    // attaching, so a pooled instance ends up with all four values replaced.
    public void AddActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime) {
        var index = ClientComponentsLookup.Activation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent));
        component.activationNumber = newActivationNumber;
        component.activationTime = newActivationTime;
        component.deactivationNumber = newDeactivationNumber;
        component.deactivationTime = newDeactivationTime;
        AddComponent(index, component);
    }

    // Replaces all four activation fields in one step, which keeps number and time pairs
    // consistent with each other in the single replaced event.
    public void ReplaceActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime) {
        var index = ClientComponentsLookup.Activation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent));
        component.activationNumber = newActivationNumber;
        component.activationTime = newActivationTime;
        component.deactivationNumber = newDeactivationNumber;
        component.deactivationTime = newDeactivationTime;
        ReplaceComponent(index, component);
    }

    // Throws when Activation is absent; the instance is returned to the pool.
    public void RemoveActivation() {
        RemoveComponent(ClientComponentsLookup.Activation);
    }

    // Reads the ActivationConfirms pair of uint values; throws if absent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent activationConfirms { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent)GetComponent(ClientComponentsLookup.ActivationConfirms); } }
    public bool hasActivationConfirms { get { return HasComponent(ClientComponentsLookup.ActivationConfirms); } }

    // Stores the activation and deactivation uints together; a duplicate Add throws.
    public void AddActivationConfirms(uint newActivation, uint newDeactivation) {
        var index = ClientComponentsLookup.ActivationConfirms;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent));
        component.activation = newActivation;
        component.deactivation = newDeactivation;
        AddComponent(index, component);
    }

    // Add-or-swap for both confirm counters; both must be supplied even if only one changes.
    public void ReplaceActivationConfirms(uint newActivation, uint newDeactivation) {
        var index = ClientComponentsLookup.ActivationConfirms;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent));
        component.activation = newActivation;
        component.deactivation = newDeactivation;
        ReplaceComponent(index, component);
    }

    // Removes the confirm pair; throws if the entity has none.
    public void RemoveActivationConfirms() {
        RemoveComponent(ClientComponentsLookup.ActivationConfirms);
    }

    // Reads the component wrapping an IActivationLogicCameraInfluenceForAbility; check
    // hasActivationLogicCameraInfluenceForAbility first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent activationLogicCameraInfluenceForAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent)GetComponent(ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility); } }
    public bool hasActivationLogicCameraInfluenceForAbility { get { return HasComponent(ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility); } }

    // Attaches the activation logic reference under its lookup index; throws if one is already
    // present.
    public void AddActivationLogicCameraInfluenceForAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.IActivationLogicCameraInfluenceForAbility newActivationLogic) {
        var index = ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent));
        // The property is set on every call, so a recycled component never carries over an earlier
        // logic object.
        component.ActivationLogic = newActivationLogic;
        AddComponent(index, component);
    }

    // Swaps the camera-influence logic or adds it when missing.
    public void ReplaceActivationLogicCameraInfluenceForAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.IActivationLogicCameraInfluenceForAbility newActivationLogic) {
        var index = ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent));
        component.ActivationLogic = newActivationLogic;
        ReplaceComponent(index, component);
    }

    // Throws if the camera-influence logic component is not attached.
    public void RemoveActivationLogicCameraInfluenceForAbility() {
        RemoveComponent(ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility);
    }

    // Reads the ActivationRequest component's request number and parameters, both uint; guard with
    // hasActivationRequest.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent activationRequest { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent)GetComponent(ClientComponentsLookup.ActivationRequest); } }
    public bool hasActivationRequest { get { return HasComponent(ClientComponentsLookup.ActivationRequest); } }

    // Stores a request number together with its activation parameters packed in a uint; Add throws
    // if a request component is already present.
    public void AddActivationRequest(uint newRequestNumber, uint newActivationParameters) {
        var index = ClientComponentsLookup.ActivationRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent));
        component.requestNumber = newRequestNumber;
        component.activationParameters = newActivationParameters;
        AddComponent(index, component);
    }

    // Overwrites both request fields together, or adds the component when the entity has no
    // request yet.
    public void ReplaceActivationRequest(uint newRequestNumber, uint newActivationParameters) {
        var index = ClientComponentsLookup.ActivationRequest;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent));
        component.requestNumber = newRequestNumber;
        component.activationParameters = newActivationParameters;
        ReplaceComponent(index, component);
    }

    // Throws when no ActivationRequest is attached.
    public void RemoveActivationRequest() {
        RemoveComponent(ClientComponentsLookup.ActivationRequest);
    }

    // Reads the float timeout value; throws if ActivationRequestTimeout is absent.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent activationRequestTimeout { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent)GetComponent(ClientComponentsLookup.ActivationRequestTimeout); } }
    public bool hasActivationRequestTimeout { get { return HasComponent(ClientComponentsLookup.ActivationRequestTimeout); } }

    // Stores a float timeout; the value is taken as given, with no range checks, so negative or
    // zero values pass through unchanged.
    public void AddActivationRequestTimeout(float newValue) {
        var index = ClientComponentsLookup.ActivationRequestTimeout;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replace is the method to use for resetting or updating the timeout on an entity that already
    // has one.
    public void ReplaceActivationRequestTimeout(float newValue) {
        var index = ClientComponentsLookup.ActivationRequestTimeout;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if no timeout component is attached.
    public void RemoveActivationRequestTimeout() {
        RemoveComponent(ClientComponentsLookup.ActivationRequestTimeout);
    }

    // Reads the component holding the last request number as a uint; guard with
    // hasActivationRequestsHistory.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent activationRequestsHistory { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent)GetComponent(ClientComponentsLookup.ActivationRequestsHistory); } }
    public bool hasActivationRequestsHistory { get { return HasComponent(ClientComponentsLookup.ActivationRequestsHistory); } }

    // Records the last request number; Add throws if a history component already exists.
    public void AddActivationRequestsHistory(uint newLastRequestNumber) {
        var index = ClientComponentsLookup.ActivationRequestsHistory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent));
        component.lastRequestNumber = newLastRequestNumber;
        AddComponent(index, component);
    }

    // Updates the recorded last request number, adding the component if it is missing.
    public void ReplaceActivationRequestsHistory(uint newLastRequestNumber) {
        var index = ClientComponentsLookup.ActivationRequestsHistory;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent));
        component.lastRequestNumber = newLastRequestNumber;
        ReplaceComponent(index, component);
    }

    // Throws when there is no request history component.
    public void RemoveActivationRequestsHistory() {
        RemoveComponent(ClientComponentsLookup.ActivationRequestsHistory);
    }

    // Flag component: presence of the Active index is the whole state, so the getter is a presence
    // test and the setter adds or removes the component.
    public bool isActive {
        get { return HasComponent(ClientComponentsLookup.Active); }
        set {
            // Assigning the current value does nothing. Without this check, setting true twice
            // would call AddComponent on an index already present and throw, and setting false
            // twice would throw in RemoveComponent.
            if (value != isActive) {
                var index = ClientComponentsLookup.Active;
                if (value) {
                    // Flag components carry no data, so any pooled instance is as good as another.
                    var componentPool = GetComponentPool(index);
                    // Reuses a pooled instance when the pool for this index is non-empty;
                    // otherwise it falls back to the activeComponent instance. Example: on first
                    // activation the pool is empty, so activeComponent is added; after isActive =
                    // false, RemoveComponent pushes that instance to the pool and the next
                    // activation pops it back.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : activeComponent;

                    // Reached only when the flag was off, so AddComponent cannot hit an existing
                    // component here.
                    AddComponent(index, component);
                } else {
                    // Reached only when the flag was on, so RemoveComponent always finds the
                    // component.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Typed read of the Actor component from the Components namespace; it throws if absent, so
    // check hasActor first.
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent actor { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent)GetComponent(ClientComponentsLookup.Actor); } }
    // Presence test for Actor by lookup index; callers use it to decide whether reading actor is
    // allowed.
    public bool hasActor { get { return HasComponent(ClientComponentsLookup.Actor); } }
}
