/*
 * Gives the server entity typed access to a run of health-regeneration and Hermit DoT components,
 * each kept in the Entitas component slot named by a ServerComponentsLookup constant. For each
 * component, the getter casts whatever sits in its slot and the has check asks whether that slot
 * is filled. Add, Replace and Remove change the slot. Add and Replace follow one pattern:
 * CreateComponent hands out an instance for the slot, every field is written from the arguments,
 * and only then is the instance attached, so listeners never see a half-filled component. Add
 * expects an empty slot, Replace works whether or not the slot is filled, and Remove expects a
 * filled one.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Meta.Engine.Commons;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Newtonsoft.Json;

    public sealed partial class ServerEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {
        // Replaces the health regeneration data in slot 153.
        public void ReplaceHealthRegeneration(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHealth, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTickTime) {
            // This method uses the lookup constant directly in two places instead of holding it in
            // a local. Both places must name the same constant, because CreateComponent draws from
            // the pool of one slot and ReplaceComponent stores the result into the slot it is
            // given.
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent)CreateComponent(ServerComponentsLookup.HealthRegeneration, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent));
            // Both fields are written on every call because CreateComponent may return a pooled
            // instance that still holds values from its last use. Leaving a field unset would
            // carry that old value into the live component.
            component.health = newHealth;
            component.tickTime = newTickTime;
            // In Entitas, ReplaceComponent adds the component when the slot is empty. Otherwise it
            // swaps the new instance in and returns the old one to the slot's pool, so a reference
            // read through the getter before this call should not be used afterwards.
            ReplaceComponent(ServerComponentsLookup.HealthRegeneration, component);
        }

        // Entitas throws when the slot is empty, so callers that are not sure the component is
        // present should test the has property first.
        public void RemoveHealthRegeneration() {
            RemoveComponent(ServerComponentsLookup.HealthRegeneration);
        }

        // Entitas GetComponent throws when the slot is empty rather than returning null, so check
        // hasHealthRegenerationPassiveAbility first. The result is the live instance, and changing
        // its fields in place raises no replaced event; only Replace does.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent healthRegenerationPassiveAbility { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)GetComponent(ServerComponentsLookup.HealthRegenerationPassiveAbility); } }
        // This is a plain slot lookup on the entity. It is the guard to use before the getter or
        // Remove, and before Add when the component may already be there.
        public bool hasHealthRegenerationPassiveAbility { get { return HasComponent(ServerComponentsLookup.HealthRegenerationPassiveAbility); } }

        // Entitas AddComponent throws if this slot is already filled, so a second Add on the same
        // entity fails. Use Replace when the component may already be present.
        public void AddHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments) {
            // The index is held in one local so CreateComponent and AddComponent use the same
            // slot. It must equal the index in the getter, the has check, Replace and Remove for
            // this component, or the value would be written to one slot and read from another.
            var index = ServerComponentsLookup.HealthRegenerationPassiveAbility;
            // Entitas CreateComponent pops an instance from the pool kept for this index and uses
            // the type argument only when that pool is empty. If the index and the type ever
            // disagree, a pooled instance of another type would make this cast throw.
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent));
            // All three fields are assigned even when a caller means to change only one, because a
            // pooled instance keeps the values it had when it was last removed or replaced.
            component.regenerateTickTime = newRegenerateTickTime;
            component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
            component.regenerationSegments = newRegenerationSegments;
            // The component is attached only after its fields are filled, so systems or groups
            // reacting to the added event read complete data.
            AddComponent(index, component);
        }

        // This method differs from Add only in the final call. It is the one to use when the slot
        // may already be filled, and it needs every value again, not just the changed ones.
        public void ReplaceHealthRegenerationPassiveAbility(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerateHitPointsPerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments) {
            var index = ServerComponentsLookup.HealthRegenerationPassiveAbility;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent));
            component.regenerateTickTime = newRegenerateTickTime;
            component.regenerateHitPointsPerTick = newRegenerateHitPointsPerTick;
            component.regenerationSegments = newRegenerationSegments;
            // A replaced event is raised even when the values equal the stored ones.
            // CreateComponent never returns the instance that is in the slot, so the swap always
            // happens; for example, replacing with the same three values still triggers reactive
            // systems.
            ReplaceComponent(index, component);
        }

        // After removal, Entitas returns the instance to the slot's pool, where the next
        // CreateComponent for this index can hand it out and overwrite its fields. A reference
        // held from before would then show another entity's values.
        public void RemoveHealthRegenerationPassiveAbility() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationPassiveAbility);
        }

        // The component holds a single int. The getter throws when it is absent, so
        // hasHealthRegenerationReachedLevel should be checked first.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent healthRegenerationReachedLevel { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent)GetComponent(ServerComponentsLookup.HealthRegenerationReachedLevel); } }
        public bool hasHealthRegenerationReachedLevel { get { return HasComponent(ServerComponentsLookup.HealthRegenerationReachedLevel); } }

        // The int is stored as given. This method does not check its range or compare it with any
        // other component.
        public void AddHealthRegenerationReachedLevel(int newValue) {
            var index = ServerComponentsLookup.HealthRegenerationReachedLevel;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        // On an entity without the component, this acts as an add. For example,
        // ReplaceHealthRegenerationReachedLevel(2) on an empty slot makes
        // hasHealthRegenerationReachedLevel true and the getter return a value of 2.
        public void ReplaceHealthRegenerationReachedLevel(int newValue) {
            var index = ServerComponentsLookup.HealthRegenerationReachedLevel;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent));
            component.value = newValue;
            ReplaceComponent(index, component);
        }

        // Removing the component when it is absent throws in Entitas, just as with the other
        // Remove methods.
        public void RemoveHealthRegenerationReachedLevel() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationReachedLevel);
        }

        // The component holds one capacity value, which is of the replication UintField type and
        // is not interpreted here.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent healthRegenerationRestriction { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent)GetComponent(ServerComponentsLookup.HealthRegenerationRestriction); } }
        public bool hasHealthRegenerationRestriction { get { return HasComponent(ServerComponentsLookup.HealthRegenerationRestriction); } }

        // Add throws if a restriction is already attached, so code that sets the capacity
        // repeatedly should call Replace instead.
        public void AddHealthRegenerationRestriction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCapacity) {
            var index = ServerComponentsLookup.HealthRegenerationRestriction;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent));
            component.capacity = newCapacity;
            AddComponent(index, component);
        }

        // The capacity is stored as passed. Any limit it puts on regeneration is applied by the
        // code that reads it, not here.
        public void ReplaceHealthRegenerationRestriction(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCapacity) {
            var index = ServerComponentsLookup.HealthRegenerationRestriction;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent));
            component.capacity = newCapacity;
            ReplaceComponent(index, component);
        }

        public void RemoveHealthRegenerationRestriction() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationRestriction);
        }

        // Check the has property first. The component carries a max and a current value, both of
        // the replication IntField type.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent healthRegenerationSegments { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent)GetComponent(ServerComponentsLookup.HealthRegenerationSegments); } }
        public bool hasHealthRegenerationSegments { get { return HasComponent(ServerComponentsLookup.HealthRegenerationSegments); } }

        // The two values are stored as given, with no check linking them. For example, a max of 5
        // with a current of 7 is stored unchanged, so any rule between them is kept by callers.
        public void AddHealthRegenerationSegments(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newMax, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newCurrent) {
            var index = ServerComponentsLookup.HealthRegenerationSegments;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent));
            component.max = newMax;
            component.current = newCurrent;
            AddComponent(index, component);
        }

        // Both values are always replaced together. To change only current, pass the stored max
        // back in; otherwise the pooled instance's old max, or the value passed, silently takes
        // its place.
        public void ReplaceHealthRegenerationSegments(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newMax, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newCurrent) {
            var index = ServerComponentsLookup.HealthRegenerationSegments;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent));
            component.max = newMax;
            component.current = newCurrent;
            ReplaceComponent(index, component);
        }

        public void RemoveHealthRegenerationSegments() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationSegments);
        }

        // Unlike most components here, this one stores a plain uint rather than a replication
        // field type.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent healthRegenerationStartBorder { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)GetComponent(ServerComponentsLookup.HealthRegenerationStartBorder); } }
        public bool hasHealthRegenerationStartBorder { get { return HasComponent(ServerComponentsLookup.HealthRegenerationStartBorder); } }

        // The uint covers 0 to 4294967295. No range check is made here, and the value is not
        // compared with the entity's health.
        public void AddHealthRegenerationStartBorder(uint newValue) {
            var index = ServerComponentsLookup.HealthRegenerationStartBorder;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent));
            component.value = newValue;
            AddComponent(index, component);
        }

        // On an empty slot this behaves as Add, so it can be used as a single set-or-update call.
        public void ReplaceHealthRegenerationStartBorder(uint newValue) {
            var index = ServerComponentsLookup.HealthRegenerationStartBorder;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent));
            component.value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveHealthRegenerationStartBorder() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationStartBorder);
        }

        // The component holds only the id of another entity, not a reference to it. Readers must
        // resolve the id themselves.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent healthRegenerationTarget { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent)GetComponent(ServerComponentsLookup.HealthRegenerationTarget); } }
        public bool hasHealthRegenerationTarget { get { return HasComponent(ServerComponentsLookup.HealthRegenerationTarget); } }

        // The id is stored without checking whether an entity with that id exists, so it can
        // outlive the entity it names.
        public void AddHealthRegenerationTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTargetId) {
            var index = ServerComponentsLookup.HealthRegenerationTarget;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent));
            component.targetId = newTargetId;
            AddComponent(index, component);
        }

        // Replacing the target raises a replaced event even if the id is unchanged.
        public void ReplaceHealthRegenerationTarget(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newTargetId) {
            var index = ServerComponentsLookup.HealthRegenerationTarget;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent));
            component.targetId = newTargetId;
            ReplaceComponent(index, component);
        }

        public void RemoveHealthRegenerationTarget() {
            RemoveComponent(ServerComponentsLookup.HealthRegenerationTarget);
        }

        // The component type has no Component suffix, but it is still bound to the
        // HermitDotAccumulator slot; the cast here and in Add and Replace uses that same type.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator hermitDotAccumulator { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator)GetComponent(ServerComponentsLookup.HermitDotAccumulator); } }
        public bool hasHermitDotAccumulator { get { return HasComponent(ServerComponentsLookup.HermitDotAccumulator); } }

        // The key, the victim id and the damage amount are written together. The amount is a uint,
        // so it cannot be negative.
        public void AddHermitDotAccumulator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulatorKey newKey, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, uint newDamageAmount) {
            var index = ServerComponentsLookup.HermitDotAccumulator;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator));
            component.key = newKey;
            component.victimId = newVictimId;
            component.damageAmount = newDamageAmount;
            AddComponent(index, component);
        }

        // This stores the amount it is given and does not add to the stored one. For example,
        // calling it with 15 on a component holding 40 leaves 15, not 55, so any running total has
        // to be computed by the caller before this call.
        public void ReplaceHermitDotAccumulator(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulatorKey newKey, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, uint newDamageAmount) {
            var index = ServerComponentsLookup.HermitDotAccumulator;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator));
            component.key = newKey;
            component.victimId = newVictimId;
            component.damageAmount = newDamageAmount;
            ReplaceComponent(index, component);
        }

        // Removal returns the instance to the pool, so the key, victim and amount it held can
        // reappear on a pooled instance until Add or Replace overwrites them.
        public void RemoveHermitDotAccumulator() {
            RemoveComponent(ServerComponentsLookup.HermitDotAccumulator);
        }

        // The component carries one instant damage amount in a replication UintField.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings hermitDotCharacterSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)GetComponent(ServerComponentsLookup.HermitDotCharacterSettings); } }
        public bool hasHermitDotCharacterSettings { get { return HasComponent(ServerComponentsLookup.HermitDotCharacterSettings); } }

        // The amount is stored as passed. No check is made that the entity also has the other
        // Hermit DoT components.
        public void AddHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount) {
            var index = ServerComponentsLookup.HermitDotCharacterSettings;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings));
            component.instantDamageAmount = newInstantDamageAmount;
            AddComponent(index, component);
        }

        // Replace needs the full new amount, because the component has only this field.
        public void ReplaceHermitDotCharacterSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newInstantDamageAmount) {
            var index = ServerComponentsLookup.HermitDotCharacterSettings;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings));
            component.instantDamageAmount = newInstantDamageAmount;
            ReplaceComponent(index, component);
        }

        public void RemoveHermitDotCharacterSettings() {
            RemoveComponent(ServerComponentsLookup.HermitDotCharacterSettings);
        }

        // The getter throws when the component is absent. The list it exposes is whatever list Add
        // or Replace last received.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage hermitDotDelayedInstantDamage { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage)GetComponent(ServerComponentsLookup.HermitDotDelayedInstantDamage); } }
        public bool hasHermitDotDelayedInstantDamage { get { return HasComponent(ServerComponentsLookup.HermitDotDelayedInstantDamage); } }

        // The list argument is assigned to the component with no null check and no check that its
        // entries refer to the given victim.
        public void AddHermitDotDelayedInstantDamage(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotInstantDamage> newDeferredDamage) {
            var index = ServerComponentsLookup.HermitDotDelayedInstantDamage;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage));
            component.victimId = newVictimId;
            component.deferredDamage = newDeferredDamage;
            AddComponent(index, component);
        }

        // Passing a different list here swaps the stored list for the new one. Changing list
        // contents without calling Replace raises no replaced event.
        public void ReplaceHermitDotDelayedInstantDamage(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, System.Collections.Generic.List<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotInstantDamage> newDeferredDamage) {
            var index = ServerComponentsLookup.HermitDotDelayedInstantDamage;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage));
            component.victimId = newVictimId;
            component.deferredDamage = newDeferredDamage;
            ReplaceComponent(index, component);
        }

        // After removal, the pooled instance still refers to the list it held until it is reused
        // and overwritten.
        public void RemoveHermitDotDelayedInstantDamage() {
            RemoveComponent(ServerComponentsLookup.HermitDotDelayedInstantDamage);
        }

        // This component describes one damage-over-time effect: a victim, a source actor, a source
        // entity, damage amounts and tick timing.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect hermitDotEffect { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect)GetComponent(ServerComponentsLookup.HermitDotEffect); } }
        public bool hasHermitDotEffect { get { return HasComponent(ServerComponentsLookup.HermitDotEffect); } }

        // All seven values are set on each call. The uint amounts and float timings are stored as
        // given, with no check that damagePerTick fits within damageToDeal or that tickDuration is
        // above zero.
        public void AddHermitDotEffect(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newSourceActorId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, uint newDamageToDeal, uint newDamagePerTick, float newTick, float newTickDuration) {
            var index = ServerComponentsLookup.HermitDotEffect;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect));
            component.victimId = newVictimId;
            component.sourceActorId = newSourceActorId;
            component.sourceId = newSourceId;
            component.damageToDeal = newDamageToDeal;
            component.damagePerTick = newDamagePerTick;
            component.tick = newTick;
            component.tickDuration = newTickDuration;
            AddComponent(index, component);
        }

        // Replace has no partial form. To update only tick, for example, pass the other six values
        // read from the current component along with the new tick.
        public void ReplaceHermitDotEffect(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newVictimId, Talvitec.Jas.Shared.CoreGameplay.CcgActorId newSourceActorId, Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newSourceId, uint newDamageToDeal, uint newDamagePerTick, float newTick, float newTickDuration) {
            var index = ServerComponentsLookup.HermitDotEffect;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect));
            component.victimId = newVictimId;
            component.sourceActorId = newSourceActorId;
            component.sourceId = newSourceId;
            component.damageToDeal = newDamageToDeal;
            component.damagePerTick = newDamagePerTick;
            component.tick = newTick;
            component.tickDuration = newTickDuration;
            ReplaceComponent(index, component);
        }

        // Removal throws if the effect is absent, so systems that end the effect should check
        // hasHermitDotEffect first.
        public void RemoveHermitDotEffect() {
            RemoveComponent(ServerComponentsLookup.HermitDotEffect);
        }

        // These settings are read through the getter, which throws when the component has not been
        // added.
        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings hermitDotGlobalSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings)GetComponent(ServerComponentsLookup.HermitDotGlobalSettings); } }
        public bool hasHermitDotGlobalSettings { get { return HasComponent(ServerComponentsLookup.HermitDotGlobalSettings); } }

        // Six settings are written, five replication FloatField values and one ListOfFloat. None
        // is validated here, so a zero or negative duration passes through as given.
        public void AddHermitDotGlobalSettings(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDamageAccumulationTimeoutSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newInstantDamageDelaySeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat newInstantDamageCoefficients, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotTickDurationSeconds, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newDotPercentFromInstanceDamage) {
            var index = ServerComponentsLookup.HermitDotGlobalSettings;
            var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings));
            component.damageAccumulationTimeoutSeconds = newDamageAccumulationTimeoutSeconds;
            component.instantDamageDelaySeconds = newInstantDamageDelaySeconds;
            component.instantDamageCoefficients = newInstantDamageCoefficients;
            component.dotDurationSeconds = newDotDurationSeconds;
            component.dotTickDurationSeconds = newDotTickDurationSeconds;
            component.dotPercentFromInstanceDamage = newDotPercentFromInstanceDamage;
            // As with the other Add methods, the component is attached only after all six fields
            // are set, and the call throws if the entity already has these settings.
            AddComponent(index, component);
        }
    } //class
