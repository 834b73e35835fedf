/*
 * Gives ServerEntity typed access to its components. Each component type gets a getter that casts
 * the stored instance, a has-check, and Add, Replace and Remove methods keyed by a
 * ServerComponentsLookup index. Add and Replace both obtain an instance through CreateComponent,
 * set every field from the arguments and pass it to the base Entitas.Entity, which raises the
 * added or replaced events that groups and reactive systems watch. Data-less flag components such
 * as Active and ActiveDeathZone are exposed as bool properties whose setters add or remove the
 * component. Check the has-property before Add or Remove: the base entity rejects adding a
 * component it already holds and removing one it lacks, while Replace works either way.
 */
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed partial class ServerEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Only casts whatever the base entity returns for this lookup index and does no presence check
    // of its own, so read hasAbilityActivationStatistic first when the component may be absent.
    public AbilityActivationStatisticComponent abilityActivationStatistic { get { return (AbilityActivationStatisticComponent)GetComponent(ServerComponentsLookup.AbilityActivationStatistic); } }
    // Membership is decided by the lookup index alone, so this answers true for any
    // AbilityActivationStatisticComponent instance, whatever its field values.
    public bool hasAbilityActivationStatistic { get { return HasComponent(ServerComponentsLookup.AbilityActivationStatistic); } }

    // Adds the statistic component for the first time; call it only when
    // hasAbilityActivationStatistic is false, or the base AddComponent refuses the duplicate.
    // ReplaceAbilityActivationStatistic is the call that works in both states.
    public void AddAbilityActivationStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.AbilityActivationStatistic;
        // CreateComponent may hand back a pooled instance that last served another entity, which
        // is why both fields below are always assigned and never left at their defaults.
        var component = (AbilityActivationStatisticComponent)CreateComponent(index, typeof(AbilityActivationStatisticComponent));
        component.total = newTotal;
        // The dictionary is stored by reference, not copied, so later edits the caller makes to it
        // show up in this component without raising any replaced event.
        component.statistics = newStatistics;
        AddComponent(index, component);
    }

    // Builds a new component instead of editing the existing one, so the base entity can report
    // both old and new values to listeners. Writing to abilityActivationStatistic.total directly
    // would change the data but notify nobody.
    public void ReplaceAbilityActivationStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.AbilityActivationStatistic;
        var component = (AbilityActivationStatisticComponent)CreateComponent(index, typeof(AbilityActivationStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        // Adds the component if it is absent; otherwise the previous instance is swapped out and
        // returned to the pool, so holding on to it after this call risks seeing it reused.
        ReplaceComponent(index, component);
    }

    // Fails in the base entity when the component is missing; the removed instance goes back to
    // the component pool for CreateComponent to reuse.
    public void RemoveAbilityActivationStatistic() {
        RemoveComponent(ServerComponentsLookup.AbilityActivationStatistic);
    }

    // Pairs an AbilityId with the BlueprintId of a character; both values are plain assignments,
    // so nothing here checks that the ability belongs to that character.
    public AbilityComponent ability { get { return (AbilityComponent)GetComponent(ServerComponentsLookup.Ability); } }
    public bool hasAbility { get { return HasComponent(ServerComponentsLookup.Ability); } }

    // Same add-once contract as the other Add methods: a second AddAbility on the same entity
    // without RemoveAbility in between is rejected by the base entity.
    public void AddAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.Ability;
        var component = (AbilityComponent)CreateComponent(index, typeof(AbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    // Use this to change either id; both fields are overwritten, so passing the old characterId
    // keeps it while switching only the abilityId.
    public void ReplaceAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.Ability;
        var component = (AbilityComponent)CreateComponent(index, typeof(AbilityComponent));
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    // After removal the ability getter must not be read until the component is added again.
    public void RemoveAbility() {
        RemoveComponent(ServerComponentsLookup.Ability);
    }

    // Float counterpart of the activation statistic: a float total plus a per-blueprint float
    // dictionary, read through the same unchecked cast.
    public AbilityTimeStatisticsComponent abilityTimeStatistics { get { return (AbilityTimeStatisticsComponent)GetComponent(ServerComponentsLookup.AbilityTimeStatistics); } }
    public bool hasAbilityTimeStatistics { get { return HasComponent(ServerComponentsLookup.AbilityTimeStatistics); } }

    // The total and the dictionary are stored exactly as passed; nothing here keeps total equal to
    // the sum of the dictionary values, so callers that need that must compute it themselves.
    public void AddAbilityTimeStatistics(float newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, float> newStatistics) {
        var index = ServerComponentsLookup.AbilityTimeStatistics;
        var component = (AbilityTimeStatisticsComponent)CreateComponent(index, typeof(AbilityTimeStatisticsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        AddComponent(index, component);
    }

    // Replacing with a new dictionary instance and replacing with the same instance both raise the
    // replaced event, since the base entity is given a new component either way.
    public void ReplaceAbilityTimeStatistics(float newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, float> newStatistics) {
        var index = ServerComponentsLookup.AbilityTimeStatistics;
        var component = (AbilityTimeStatisticsComponent)CreateComponent(index, typeof(AbilityTimeStatisticsComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(index, component);
    }

    // Removing the time statistics leaves the activation statistic untouched; each lookup index is
    // handled on its own.
    public void RemoveAbilityTimeStatistics() {
        RemoveComponent(ServerComponentsLookup.AbilityTimeStatistics);
    }

    // Carries three values together: an ability slot, the AbilityId and the character BlueprintId.
    public ActivateByAbilityComponent activateByAbility { get { return (ActivateByAbilityComponent)GetComponent(ServerComponentsLookup.ActivateByAbility); } }
    public bool hasActivateByAbility { get { return HasComponent(ServerComponentsLookup.ActivateByAbility); } }

    // abilitySlot is a plain int with no range check here, so negative or out-of-range slots are
    // stored as given and any validation has to happen before this call.
    public void AddActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.ActivateByAbility;
        var component = (ActivateByAbilityComponent)CreateComponent(index, typeof(ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        AddComponent(index, component);
    }

    // All three fields are rewritten, so a caller changing only the slot must pass the current
    // abilityId and characterId back in.
    public void ReplaceActivateByAbility(int newAbilitySlot, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityId newAbilityId, Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId newCharacterId) {
        var index = ServerComponentsLookup.ActivateByAbility;
        var component = (ActivateByAbilityComponent)CreateComponent(index, typeof(ActivateByAbilityComponent));
        component.abilitySlot = newAbilitySlot;
        component.abilityId = newAbilityId;
        component.characterId = newCharacterId;
        ReplaceComponent(index, component);
    }

    // Removal through the base entity, with the usual rule that the component must be present.
    public void RemoveActivateByAbility() {
        RemoveComponent(ServerComponentsLookup.ActivateByAbility);
    }

    // Holds a single activation number; as with every getter here, the cast gives no protection
    // when the component is absent.
    public ActivatedInThisFrameComponent activatedInThisFrame { get { return (ActivatedInThisFrameComponent)GetComponent(ServerComponentsLookup.ActivatedInThisFrame); } }
    public bool hasActivatedInThisFrame { get { return HasComponent(ServerComponentsLookup.ActivatedInThisFrame); } }

    // A uint, so the value wraps from 4294967295 to 0 if a caller increments it past the maximum
    // before passing it in.
    public void AddActivatedInThisFrame(uint newActivationNumber) {
        var index = ServerComponentsLookup.ActivatedInThisFrame;
        var component = (ActivatedInThisFrameComponent)CreateComponent(index, typeof(ActivatedInThisFrameComponent));
        component.activationNumber = newActivationNumber;
        AddComponent(index, component);
    }

    // Overwrites the activation number on an entity that may or may not already carry the
    // component.
    public void ReplaceActivatedInThisFrame(uint newActivationNumber) {
        var index = ServerComponentsLookup.ActivatedInThisFrame;
        var component = (ActivatedInThisFrameComponent)CreateComponent(index, typeof(ActivatedInThisFrameComponent));
        component.activationNumber = newActivationNumber;
        ReplaceComponent(index, component);
    }

    // Removal follows the base entity's rule: the component must be present.
    public void RemoveActivatedInThisFrame() {
        RemoveComponent(ServerComponentsLookup.ActivatedInThisFrame);
    }

    // Stores activation and deactivation numbers and times as the replication wrapper types
    // UintField and FloatField rather than raw uint and float.
    public ActivationComponent activation { get { return (ActivationComponent)GetComponent(ServerComponentsLookup.Activation); } }
    public bool hasActivation { get { return HasComponent(ServerComponentsLookup.Activation); } }

    // All four wrapper values are assigned as received; this method does no conversion or ordering
    // check between activation and deactivation values.
    public void AddActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime) {
        var index = ServerComponentsLookup.Activation;
        var component = (ActivationComponent)CreateComponent(index, typeof(ActivationComponent));
        component.activationNumber = newActivationNumber;
        component.activationTime = newActivationTime;
        component.deactivationNumber = newDeactivationNumber;
        component.deactivationTime = newDeactivationTime;
        AddComponent(index, component);
    }

    // A full replacement: to update only the deactivation pair, pass the current activationNumber
    // and activationTime unchanged, since every field is overwritten.
    public void ReplaceActivation(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newActivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newActivationTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newDeactivationNumber, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDeactivationTime) {
        var index = ServerComponentsLookup.Activation;
        var component = (ActivationComponent)CreateComponent(index, typeof(ActivationComponent));
        component.activationNumber = newActivationNumber;
        component.activationTime = newActivationTime;
        component.deactivationNumber = newDeactivationNumber;
        component.deactivationTime = newDeactivationTime;
        ReplaceComponent(index, component);
    }

    // Removes the whole activation record at once; there is no way here to clear just the
    // deactivation pair.
    public void RemoveActivation() {
        RemoveComponent(ServerComponentsLookup.Activation);
    }

    // Two uint values, a request number and the activation parameters, travel together in one
    // component.
    public ActivationRequestComponent activationRequest { get { return (ActivationRequestComponent)GetComponent(ServerComponentsLookup.ActivationRequest); } }
    public bool hasActivationRequest { get { return HasComponent(ServerComponentsLookup.ActivationRequest); } }

    // activationParameters is stored as an opaque uint; nothing in this method reads or interprets
    // it.
    public void AddActivationRequest(uint newRequestNumber, uint newActivationParameters) {
        var index = ServerComponentsLookup.ActivationRequest;
        var component = (ActivationRequestComponent)CreateComponent(index, typeof(ActivationRequestComponent));
        component.requestNumber = newRequestNumber;
        component.activationParameters = newActivationParameters;
        AddComponent(index, component);
    }

    // Suits a pending request slot that is overwritten each time, because Replace works whether or
    // not a request is already present.
    public void ReplaceActivationRequest(uint newRequestNumber, uint newActivationParameters) {
        var index = ServerComponentsLookup.ActivationRequest;
        var component = (ActivationRequestComponent)CreateComponent(index, typeof(ActivationRequestComponent));
        component.requestNumber = newRequestNumber;
        component.activationParameters = newActivationParameters;
        ReplaceComponent(index, component);
    }

    // Removing the request does not touch ActivationRequestsHistory, which keeps its last number
    // under its own index.
    public void RemoveActivationRequest() {
        RemoveComponent(ServerComponentsLookup.ActivationRequest);
    }

    // Keeps a single lastRequestNumber, separate from the ActivationRequest component.
    public ActivationRequestsHistoryComponent activationRequestsHistory { get { return (ActivationRequestsHistoryComponent)GetComponent(ServerComponentsLookup.ActivationRequestsHistory); } }
    public bool hasActivationRequestsHistory { get { return HasComponent(ServerComponentsLookup.ActivationRequestsHistory); } }

    // Starts the history with the given number; the Add-once rule applies as elsewhere.
    public void AddActivationRequestsHistory(uint newLastRequestNumber) {
        var index = ServerComponentsLookup.ActivationRequestsHistory;
        var component = (ActivationRequestsHistoryComponent)CreateComponent(index, typeof(ActivationRequestsHistoryComponent));
        component.lastRequestNumber = newLastRequestNumber;
        AddComponent(index, component);
    }

    // The base entity raises the replaced event even when the new number equals the old one, since
    // a new component object is always supplied.
    public void ReplaceActivationRequestsHistory(uint newLastRequestNumber) {
        var index = ServerComponentsLookup.ActivationRequestsHistory;
        var component = (ActivationRequestsHistoryComponent)CreateComponent(index, typeof(ActivationRequestsHistoryComponent));
        component.lastRequestNumber = newLastRequestNumber;
        ReplaceComponent(index, component);
    }

    // Dropping the history component discards lastRequestNumber entirely; a later Add starts from
    // whatever value the caller supplies.
    public void RemoveActivationRequestsHistory() {
        RemoveComponent(ServerComponentsLookup.ActivationRequestsHistory);
    }

    // Wraps an IActivationRestriction object in a component rather than plain data, so the entity
    // carries behaviour that other code reads through this getter.
    public ActivationRestrictionComponent activationRestriction { get { return (ActivationRestrictionComponent)GetComponent(ServerComponentsLookup.ActivationRestriction); } }
    public bool hasActivationRestriction { get { return HasComponent(ServerComponentsLookup.ActivationRestriction); } }

    // newLogic is stored as is; this method does not reject null, so a null logic would only
    // surface when something reads and calls it.
    public void AddActivationRestriction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.IActivationRestriction newLogic) {
        var index = ServerComponentsLookup.ActivationRestriction;
        var component = (ActivationRestrictionComponent)CreateComponent(index, typeof(ActivationRestrictionComponent));
        component.logic = newLogic;
        AddComponent(index, component);
    }

    // Swapping restriction logic at runtime goes through here; the previous component is pooled,
    // but the logic object it referenced is not touched.
    public void ReplaceActivationRestriction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.IActivationRestriction newLogic) {
        var index = ServerComponentsLookup.ActivationRestriction;
        var component = (ActivationRestrictionComponent)CreateComponent(index, typeof(ActivationRestrictionComponent));
        component.logic = newLogic;
        ReplaceComponent(index, component);
    }

    // Removes the restriction component along with its logic reference.
    public void RemoveActivationRestriction() {
        RemoveComponent(ServerComponentsLookup.ActivationRestriction);
    }

    // Flag component with no fields, so presence alone carries the meaning and a bool property
    // replaces the Add, Replace and Remove trio.
    public bool isActive {
        get { return HasComponent(ServerComponentsLookup.Active); }
        set {
            // The equality check makes repeated sets harmless: setting true on an already active
            // entity, or false on an inactive one, does nothing instead of hitting the base
            // entity's duplicate-add or missing-remove rules.
            if (value != isActive) {
                var index = ServerComponentsLookup.Active;
                if (value) {
                    // Prefers an instance from this index's pool; only when the pool is empty
                    // (Count 0) does it fall back to the activeComponent instance, so no new
                    // object is allocated for the flag.
                    var componentPool = GetComponentPool(index);
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : activeComponent;

                    AddComponent(index, component);
                } else {
                    // Clearing the flag removes the component, and group membership follows from
                    // the base entity's removal event.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Same flag pattern as isActive, but on the ActiveDeathZone index, so the two flags are
    // independent and an entity can hold both.
    public bool isActiveDeathZone {
        get { return HasComponent(ServerComponentsLookup.ActiveDeathZone); }
        set {
            // The guard keeps the setter idempotent; for example, two consecutive assignments of
            // true add the component once.
            if (value != isActiveDeathZone) {
                var index = ServerComponentsLookup.ActiveDeathZone;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Pool-first, then the activeDeathZoneComponent fallback, mirroring the
                    // isActive setter.
                    var component = componentPool.Count > 0
                            ? componentPool.Pop()
                            : activeDeathZoneComponent;

                    AddComponent(index, component);
                } else {
                    // Removal only runs when the flag was set, so the base entity's
                    // missing-component rule is never triggered from here.
                    RemoveComponent(index);
                }
            }
        }
    }

    // Exposes the actor component, whose only field is ActorId of type CcgActorId.
    public ActorComponent actor { get { return (ActorComponent)GetComponent(ServerComponentsLookup.Actor); } }
    public bool hasActor { get { return HasComponent(ServerComponentsLookup.Actor); } }

    // Note the capitalised field name ActorId, unlike the lower-case fields of the other
    // components.
    public void AddActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId) {
        var index = ServerComponentsLookup.Actor;
        var component = (ActorComponent)CreateComponent(index, typeof(ActorComponent));
        component.ActorId = newActorId;
        AddComponent(index, component);
    }

    // Replaces the actor id on entities with or without an existing actor component.
    public void ReplaceActor(Talvitec.Jas.Shared.CoreGameplay.CcgActorId newActorId) {
        var index = ServerComponentsLookup.Actor;
        var component = (ActorComponent)CreateComponent(index, typeof(ActorComponent));
        component.ActorId = newActorId;
        ReplaceComponent(index, component);
    }

    // The actor getter must not be read after this until an actor is added again.
    public void RemoveActor() {
        RemoveComponent(ServerComponentsLookup.Actor);
    }

    // Agro data combines an AgroId, the CcgEntityId of an owner and an int amount in one
    // component.
    public AgroComponent agro { get { return (AgroComponent)GetComponent(ServerComponentsLookup.Agro); } }
    public bool hasAgro { get { return HasComponent(ServerComponentsLookup.Agro); } }

    // amount is a signed int stored without bounds, so zero and negative amounts pass through
    // unchanged.
    public void AddAgro(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroId newId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newOwnerId, int newAmount) {
        var index = ServerComponentsLookup.Agro;
        var component = (AgroComponent)CreateComponent(index, typeof(AgroComponent));
        component.id = newId;
        component.ownerId = newOwnerId;
        component.amount = newAmount;
        AddComponent(index, component);
    }

    // Every field is rewritten; for example, raising amount from 5 to 8 for the same owner means
    // calling ReplaceAgro(id, ownerId, 8) with the current id and ownerId.
    public void ReplaceAgro(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroId newId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newOwnerId, int newAmount) {
        var index = ServerComponentsLookup.Agro;
        var component = (AgroComponent)CreateComponent(index, typeof(AgroComponent));
        component.id = newId;
        component.ownerId = newOwnerId;
        component.amount = newAmount;
        ReplaceComponent(index, component);
    }

    // Removes all three agro values together.
    public void RemoveAgro() {
        RemoveComponent(ServerComponentsLookup.Agro);
    }

    // Settings for agro: a window size in seconds, a number of window sections and a distance, all
    // held as replication field wrappers.
    public AgroDescriptionComponent agroDescription { get { return (AgroDescriptionComponent)GetComponent(ServerComponentsLookup.AgroDescription); } }
    public bool hasAgroDescription { get { return HasComponent(ServerComponentsLookup.AgroDescription); } }

    // Values are stored as given; this method does not check that the section count is non-zero or
    // that the distance is positive.
    public void AddAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance) {
        var index = ServerComponentsLookup.AgroDescription;
        var component = (AgroDescriptionComponent)CreateComponent(index, typeof(AgroDescriptionComponent));
        component.agroWindowSizeSeconds = newAgroWindowSizeSeconds;
        component.agroWindowSections = newAgroWindowSections;
        component.agroDistance = newAgroDistance;
        AddComponent(index, component);
    }

    // Rewrites all three settings; callers changing one must resupply the other two.
    public void ReplaceAgroDescription(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroWindowSizeSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newAgroWindowSections, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newAgroDistance) {
        var index = ServerComponentsLookup.AgroDescription;
        var component = (AgroDescriptionComponent)CreateComponent(index, typeof(AgroDescriptionComponent));
        component.agroWindowSizeSeconds = newAgroWindowSizeSeconds;
        component.agroWindowSections = newAgroWindowSections;
        component.agroDistance = newAgroDistance;
        ReplaceComponent(index, component);
    }

    // Removes the description under its own index; the Agro and AgroSelf components are left as
    // they are.
    public void RemoveAgroDescription() {
        RemoveComponent(ServerComponentsLookup.AgroDescription);
    }

    // Holds one IntField amount, separate from the per-owner amount in AgroComponent.
    public AgroSelfComponent agroSelf { get { return (AgroSelfComponent)GetComponent(ServerComponentsLookup.AgroSelf); } }
    public bool hasAgroSelf { get { return HasComponent(ServerComponentsLookup.AgroSelf); } }

    // The wrapper value is assigned directly; the field on the component may end up shared with
    // the caller's wrapper depending on the IntField type.
    public void AddAgroSelf(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newAmount) {
        var index = ServerComponentsLookup.AgroSelf;
        var component = (AgroSelfComponent)CreateComponent(index, typeof(AgroSelfComponent));
        component.amount = newAmount;
        AddComponent(index, component);
    }

    // Overwrites the self amount whether or not the component already exists.
    public void ReplaceAgroSelf(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newAmount) {
        var index = ServerComponentsLookup.AgroSelf;
        var component = (AgroSelfComponent)CreateComponent(index, typeof(AgroSelfComponent));
        component.amount = newAmount;
        ReplaceComponent(index, component);
    }

    // Removal through the base entity, following the same presence rule.
    public void RemoveAgroSelf() {
        RemoveComponent(ServerComponentsLookup.AgroSelf);
    }

    // Only read access is provided for agroWindow: the cast getter, which still needs
    // hasAgroWindow checked first, and the has-check below.
    public AgroWindowComponent agroWindow { get { return (AgroWindowComponent)GetComponent(ServerComponentsLookup.AgroWindow); } }
    // Like the other has-properties, this is a bit lookup by index and costs no allocation.
    public bool hasAgroWindow { get { return HasComponent(ServerComponentsLookup.AgroWindow); } }
}
