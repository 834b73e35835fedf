/*
 * Gives ClientEntity typed access to a run of client-context components: shooting state, sight,
 * cooldowns, sound, bot spawning, sub-abilities and the swarm ability. Each data component follows
 * one pattern. A getter casts the slot at its ClientComponentsLookup index, and a has-property
 * tests that slot. Add and Replace get an instance through CreateComponent, fill every field from
 * the arguments, and attach it. Remove detaches it. Data-less flag components are exposed as bool
 * properties that attach or detach a pooled or fallback instance, so the whole state sits in the
 * entity's component slots.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Network.Messages;
using UnityEngine;

public sealed partial class ClientEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Entitas' AddComponent rejects an index that is already filled, so call this only on an
    // entity that has no history yet. Use ReplaceShootFrameHistory when one may already be
    // attached.
    public void AddShootFrameHistory(Queue<ShootFrameHistoryComponent.FrameInfo> newHistory) {
        var index = ClientComponentsLookup.ShootFrameHistory;
        // CreateComponent may return a pooled instance left over from an earlier use, which is why
        // the field below is always written before attaching. The cast relies on the lookup index
        // and the type argument naming the same component.
        var component = (ShootFrameHistoryComponent)base.CreateComponent(index, typeof(ShootFrameHistoryComponent));
        component.history = newHistory;
        // Attaching comes last, after the field is set, so listeners on the add event see a
        // complete component.
        base.AddComponent(index, component);
    }

    // ReplaceComponent works whether or not the slot is filled. On an empty slot it attaches.
    // Otherwise it swaps in the new instance and raises one replaced event rather than a remove
    // followed by an add.
    public void ReplaceShootFrameHistory(Queue<ShootFrameHistoryComponent.FrameInfo> newHistory) {
        var index = ClientComponentsLookup.ShootFrameHistory;
        var component = (ShootFrameHistoryComponent)base.CreateComponent(index, typeof(ShootFrameHistoryComponent));
        component.history = newHistory;
        // Entitas returns the displaced instance to this index's pool, so a reference to the old
        // component should not be kept and read after this call.
        base.ReplaceComponent(index, component);
    }

    // Entitas throws when this slot is empty, so test hasShootFrameHistory first when presence is
    // uncertain. The detached instance goes back to the pool.
    public void RemoveShootFrameHistory() {
        base.RemoveComponent(ClientComponentsLookup.ShootFrameHistory);
    }

    // Reading this on an entity without the component throws in Entitas instead of returning null,
    // so guard it with hasShootRequested.
    public ShootRequestedComponent shootRequested { get { return (ShootRequestedComponent)GetComponent(ClientComponentsLookup.ShootRequested); } }
    public bool hasShootRequested { get { return HasComponent(ClientComponentsLookup.ShootRequested); } }

    // Both the target id and the aim zone travel in one component, so a single add carries the
    // whole request. Both fields are overwritten because a pooled instance may still hold values
    // from its last use.
    public void AddShootRequested(CcgEntityId newId, AimZoneKind newAimZone) {
        var index = ClientComponentsLookup.ShootRequested;
        var component = (ShootRequestedComponent)base.CreateComponent(index, typeof(ShootRequestedComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        base.AddComponent(index, component);
    }

    // Takes the same two values as AddShootRequested. It can be called whether or not a request is
    // already attached, since an existing one is swapped instead of rejected.
    public void ReplaceShootRequested(CcgEntityId newId, AimZoneKind newAimZone) {
        var index = ClientComponentsLookup.ShootRequested;
        var component = (ShootRequestedComponent)base.CreateComponent(index, typeof(ShootRequestedComponent));
        component.id = newId;
        component.aimZone = newAimZone;
        base.ReplaceComponent(index, component);
    }

    // Throws in Entitas if no request is attached.
    public void RemoveShootRequested() {
        base.RemoveComponent(ClientComponentsLookup.ShootRequested);
    }

    // A flag with no data: the presence of the component is the whole value, so the getter is only
    // a slot test.
    public bool isShootReset {
        get { return HasComponent(ClientComponentsLookup.ShootReset); }
        set {
            // The change check makes repeated sets do nothing. Without it, setting true twice
            // would add to a filled slot, and setting false twice would remove from an empty one.
            // Entitas rejects both.
            if (value != isShootReset) {
                var index = ClientComponentsLookup.ShootReset;

                if (value) {
                    var componentPool = GetComponentPool(index);
                    // A pooled instance is reused when one exists. Otherwise the instance held in
                    // shootResetComponent is used. One object can serve because the flag has no
                    // fields that could differ between entities.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : shootResetComponent;

                    AddComponent(index, component);
                } else {
                    // Removal pushes the instance onto this index's pool, where the next set to
                    // true pops it again.
                    RemoveComponent(index);
                }
            }
        }
    }

    public ShotDelayComponent shotDelay { get { return (ShotDelayComponent)GetComponent(ClientComponentsLookup.ShotDelay); } }
    public bool hasShotDelay { get { return HasComponent(ClientComponentsLookup.ShotDelay); } }

    // The delay is stored exactly as passed. No range check is made here, so zero or negative
    // values reach whatever reads shotDelay.value.
    public void AddShotDelay(float newValue) {
        var index = ClientComponentsLookup.ShotDelay;
        var component = (ShotDelayComponent)base.CreateComponent(index, typeof(ShotDelayComponent));
        component.value = newValue;
        base.AddComponent(index, component);
    }

    // A fresh component is built instead of writing into the attached one, so the replaced event
    // carries distinct old and new instances.
    public void ReplaceShotDelay(float newValue) {
        var index = ClientComponentsLookup.ShotDelay;
        var component = (ShotDelayComponent)base.CreateComponent(index, typeof(ShotDelayComponent));
        component.value = newValue;
        base.ReplaceComponent(index, component);
    }

    // Throws in Entitas if no delay is attached; check hasShotDelay first when unsure.
    public void RemoveShotDelay() {
        base.RemoveComponent(ClientComponentsLookup.ShotDelay);
    }

    public ShotsCountComponent shotsCount { get { return (ShotsCountComponent)GetComponent(ClientComponentsLookup.ShotsCount); } }
    public bool hasShotsCount { get { return HasComponent(ClientComponentsLookup.ShotsCount); } }

    // The count is a uint, so it cannot hold a negative value. In an unchecked context, a caller
    // computing 0u - 1 would pass 4294967295 here.
    public void AddShotsCount(uint newValue) {
        var index = ClientComponentsLookup.ShotsCount;
        var component = (ShotsCountComponent)base.CreateComponent(index, typeof(ShotsCountComponent));
        component.value = newValue;
        base.AddComponent(index, component);
    }

    // Replacing with the same number still raises a replaced event, since a new instance is always
    // created.
    public void ReplaceShotsCount(uint newValue) {
        var index = ClientComponentsLookup.ShotsCount;
        var component = (ShotsCountComponent)base.CreateComponent(index, typeof(ShotsCountComponent));
        component.value = newValue;
        base.ReplaceComponent(index, component);
    }

    public void RemoveShotsCount() {
        base.RemoveComponent(ClientComponentsLookup.ShotsCount);
    }

    // Uses the same set-only-on-change rule as isShootReset, with sightAttachedToAimPointComponent
    // as the fallback instance when the pool is empty.
    public bool isSightAttachedToAimPoint {
        get { return HasComponent(ClientComponentsLookup.SightAttachedToAimPoint); }
        set {
            if (value != isSightAttachedToAimPoint) {
                var index = ClientComponentsLookup.SightAttachedToAimPoint;

                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : sightAttachedToAimPointComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public SightComponent sight { get { return (SightComponent)GetComponent(ClientComponentsLookup.Sight); } }
    public bool hasSight { get { return HasComponent(ClientComponentsLookup.Sight); } }

    // Stores a Unity Transform reference together with two booleans. If that Transform is later
    // destroyed, the component still holds the reference, and Unity's overloaded equality then
    // makes it compare equal to null.
    public void AddSight(Transform newTransform, bool newAi, bool newIsCamera) {
        var index = ClientComponentsLookup.Sight;
        var component = (SightComponent)base.CreateComponent(index, typeof(SightComponent));
        component.transform = newTransform;
        component.ai = newAi;
        component.isCamera = newIsCamera;
        base.AddComponent(index, component);
    }

    // All three values must be supplied even to change one. To keep the others, pass the current
    // sight.transform, sight.ai and sight.isCamera back in.
    public void ReplaceSight(Transform newTransform, bool newAi, bool newIsCamera) {
        var index = ClientComponentsLookup.Sight;
        var component = (SightComponent)base.CreateComponent(index, typeof(SightComponent));
        component.transform = newTransform;
        component.ai = newAi;
        component.isCamera = newIsCamera;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSight() {
        base.RemoveComponent(ClientComponentsLookup.Sight);
    }

    public SimpleCooldownComponent simpleCooldown { get { return (SimpleCooldownComponent)GetComponent(ClientComponentsLookup.SimpleCooldown); } }
    public bool hasSimpleCooldown { get { return HasComponent(ClientComponentsLookup.SimpleCooldown); } }

    // Both times are stored as given. Nothing here checks that currentTime stays between zero and
    // fullTime, so any such rule is left to the callers that advance the cooldown.
    public void AddSimpleCooldown(float newCurrentTime, float newFullTime) {
        var index = ClientComponentsLookup.SimpleCooldown;
        var component = (SimpleCooldownComponent)base.CreateComponent(index, typeof(SimpleCooldownComponent));
        component.currentTime = newCurrentTime;
        component.fullTime = newFullTime;
        base.AddComponent(index, component);
    }

    // Like the other Replace methods, this allocates or pops a new instance on every call.
    // Updating the cooldown this way each tick produces one replaced event per call.
    public void ReplaceSimpleCooldown(float newCurrentTime, float newFullTime) {
        var index = ClientComponentsLookup.SimpleCooldown;
        var component = (SimpleCooldownComponent)base.CreateComponent(index, typeof(SimpleCooldownComponent));
        component.currentTime = newCurrentTime;
        component.fullTime = newFullTime;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSimpleCooldown() {
        base.RemoveComponent(ClientComponentsLookup.SimpleCooldown);
    }

    public SimpleCooldownDescriptionComponent simpleCooldownDescription { get { return (SimpleCooldownDescriptionComponent)GetComponent(ClientComponentsLookup.SimpleCooldownDescription); } }
    public bool hasSimpleCooldownDescription { get { return HasComponent(ClientComponentsLookup.SimpleCooldownDescription); } }

    // The configured cooldown is kept in its own component, separate from the running times in
    // simpleCooldown. The two are attached, replaced and removed independently.
    public void AddSimpleCooldownDescription(FloatField newCooldownTime) {
        var index = ClientComponentsLookup.SimpleCooldownDescription;
        var component = (SimpleCooldownDescriptionComponent)base.CreateComponent(index, typeof(SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        base.AddComponent(index, component);
    }

    // Swapping the description does not touch an attached simpleCooldown; its currentTime and
    // fullTime keep their old values.
    public void ReplaceSimpleCooldownDescription(FloatField newCooldownTime) {
        var index = ClientComponentsLookup.SimpleCooldownDescription;
        var component = (SimpleCooldownDescriptionComponent)base.CreateComponent(index, typeof(SimpleCooldownDescriptionComponent));
        component.cooldownTime = newCooldownTime;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSimpleCooldownDescription() {
        base.RemoveComponent(ClientComponentsLookup.SimpleCooldownDescription);
    }

    public SoundMapComponent soundMap { get { return (SoundMapComponent)GetComponent(ClientComponentsLookup.SoundMap); } }
    public bool hasSoundMap { get { return HasComponent(ClientComponentsLookup.SoundMap); } }

    // The maps arrive as IReadOnlyDictionary, so code going through soundMap can look up entries
    // but not add them through these references. The owner of the underlying dictionaries can
    // still change them.
    public void AddSoundMap(GameObject newGo, IReadOnlyDictionary<SoundEvents, string> newEventMaps, IReadOnlyDictionary<string, string> newCustomEventMaps) {
        var index = ClientComponentsLookup.SoundMap;
        var component = (SoundMapComponent)base.CreateComponent(index, typeof(SoundMapComponent));
        component.go = newGo;
        component.eventMaps = newEventMaps;
        component.customEventMaps = newCustomEventMaps;
        base.AddComponent(index, component);
    }

    // All three values are replaced together; pass the current soundMap.go and maps back in to
    // change only one of them.
    public void ReplaceSoundMap(GameObject newGo, IReadOnlyDictionary<SoundEvents, string> newEventMaps, IReadOnlyDictionary<string, string> newCustomEventMaps) {
        var index = ClientComponentsLookup.SoundMap;
        var component = (SoundMapComponent)base.CreateComponent(index, typeof(SoundMapComponent));
        component.go = newGo;
        component.eventMaps = newEventMaps;
        component.customEventMaps = newCustomEventMaps;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSoundMap() {
        base.RemoveComponent(ClientComponentsLookup.SoundMap);
    }

    public SoundServiceComponent soundService { get { return (SoundServiceComponent)GetComponent(ClientComponentsLookup.SoundService); } }
    public bool hasSoundService { get { return HasComponent(ClientComponentsLookup.SoundService); } }

    // Attaches a service object so systems can reach it through a component lookup on this entity.
    // No null check is made here.
    public void AddSoundService(ISoundService newValue) {
        var index = ClientComponentsLookup.SoundService;
        var component = (SoundServiceComponent)base.CreateComponent(index, typeof(SoundServiceComponent));
        component.value = newValue;
        base.AddComponent(index, component);
    }

    // Systems that fetched the previous service through soundService keep their old reference
    // until they read the component again.
    public void ReplaceSoundService(ISoundService newValue) {
        var index = ClientComponentsLookup.SoundService;
        var component = (SoundServiceComponent)base.CreateComponent(index, typeof(SoundServiceComponent));
        component.value = newValue;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSoundService() {
        base.RemoveComponent(ClientComponentsLookup.SoundService);
    }

    public SpawnBotRequestComponent spawnBotRequest { get { return (SpawnBotRequestComponent)GetComponent(ClientComponentsLookup.SpawnBotRequest); } }
    public bool hasSpawnBotRequest { get { return HasComponent(ClientComponentsLookup.SpawnBotRequest); } }

    // Wraps a CheatSpawnBotRequest network message as a component, so the request can be picked up
    // through the entity's component slots.
    public void AddSpawnBotRequest(CheatSpawnBotRequest newSpawnRequest) {
        var index = ClientComponentsLookup.SpawnBotRequest;
        var component = (SpawnBotRequestComponent)base.CreateComponent(index, typeof(SpawnBotRequestComponent));
        component.spawnRequest = newSpawnRequest;
        base.AddComponent(index, component);
    }

    // An existing request is swapped in place, so at most one request is held per entity at a
    // time.
    public void ReplaceSpawnBotRequest(CheatSpawnBotRequest newSpawnRequest) {
        var index = ClientComponentsLookup.SpawnBotRequest;
        var component = (SpawnBotRequestComponent)base.CreateComponent(index, typeof(SpawnBotRequestComponent));
        component.spawnRequest = newSpawnRequest;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSpawnBotRequest() {
        base.RemoveComponent(ClientComponentsLookup.SpawnBotRequest);
    }

    public SpawnedCharacterComponent spawnedCharacter { get { return (SpawnedCharacterComponent)GetComponent(ClientComponentsLookup.SpawnedCharacter); } }
    public bool hasSpawnedCharacter { get { return HasComponent(ClientComponentsLookup.SpawnedCharacter); } }

    // The stored field is CharacterId with a capital letter, unlike the other fields in this
    // class, so read it as spawnedCharacter.CharacterId.
    public void AddSpawnedCharacter(CcgEntityId newCharacterId) {
        var index = ClientComponentsLookup.SpawnedCharacter;
        var component = (SpawnedCharacterComponent)base.CreateComponent(index, typeof(SpawnedCharacterComponent));
        component.CharacterId = newCharacterId;
        base.AddComponent(index, component);
    }

    // Swaps the linked id without removing the component, so code testing hasSpawnedCharacter sees
    // no gap during the change.
    public void ReplaceSpawnedCharacter(CcgEntityId newCharacterId) {
        var index = ClientComponentsLookup.SpawnedCharacter;
        var component = (SpawnedCharacterComponent)base.CreateComponent(index, typeof(SpawnedCharacterComponent));
        component.CharacterId = newCharacterId;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSpawnedCharacter() {
        base.RemoveComponent(ClientComponentsLookup.SpawnedCharacter);
    }

    public StringField stringField { get { return (StringField)GetComponent(ClientComponentsLookup.StringField); } }
    public bool hasStringField { get { return HasComponent(ClientComponentsLookup.StringField); } }

    // The component class here is StringField itself, without the Component suffix the other
    // accessors use. The add, replace and remove pattern is otherwise the same.
    public void AddStringField(string newValue) {
        var index = ClientComponentsLookup.StringField;
        var component = (StringField)base.CreateComponent(index, typeof(StringField));
        component.value = newValue;
        base.AddComponent(index, component);
    }

    // The string is stored as passed, including null or empty values.
    public void ReplaceStringField(string newValue) {
        var index = ClientComponentsLookup.StringField;
        var component = (StringField)base.CreateComponent(index, typeof(StringField));
        component.value = newValue;
        base.ReplaceComponent(index, component);
    }

    public void RemoveStringField() {
        base.RemoveComponent(ClientComponentsLookup.StringField);
    }

    public SubAbilityComponent subAbility { get { return (SubAbilityComponent)GetComponent(ClientComponentsLookup.SubAbility); } }
    public bool hasSubAbility { get { return HasComponent(ClientComponentsLookup.SubAbility); } }

    // Records a slot number as a UintField. Whatever uses the slot reads it back through
    // subAbility.slotNumber.
    public void AddSubAbility(UintField newSlotNumber) {
        var index = ClientComponentsLookup.SubAbility;
        var component = (SubAbilityComponent)base.CreateComponent(index, typeof(SubAbilityComponent));
        component.slotNumber = newSlotNumber;
        base.AddComponent(index, component);
    }

    // Changing the slot requires a full replace; the attached component's field is not written in
    // place.
    public void ReplaceSubAbility(UintField newSlotNumber) {
        var index = ClientComponentsLookup.SubAbility;
        var component = (SubAbilityComponent)base.CreateComponent(index, typeof(SubAbilityComponent));
        component.slotNumber = newSlotNumber;
        base.ReplaceComponent(index, component);
    }

    public void RemoveSubAbility() {
        base.RemoveComponent(ClientComponentsLookup.SubAbility);
    }

    // The same flag pattern as isShootReset, with swarmAbilityBlockedComponent as the fallback
    // instance. Setting it to its current value does nothing.
    public bool isSwarmAbilityBlocked {
        get { return HasComponent(ClientComponentsLookup.SwarmAbilityBlocked); }
        set {
            if (value != isSwarmAbilityBlocked) {
                var index = ClientComponentsLookup.SwarmAbilityBlocked;

                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : swarmAbilityBlockedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public SwarmAbilityComponent swarmAbility { get { return (SwarmAbilityComponent)GetComponent(ClientComponentsLookup.SwarmAbility); } }
    public bool hasSwarmAbility { get { return HasComponent(ClientComponentsLookup.SwarmAbility); } }

    // All seven settings go into one component, so a single swarmAbility lookup returns the whole
    // configuration. Six of the parameters are FloatField, so passing restoreHealthPercent and
    // restoreHealthDelay in swapped order would still compile. Keep the argument order matched to
    // the parameter list.
    public void AddSwarmAbility(FloatField newActivationDelay, FloatField newTargetingRadiusSqr, FloatField newTargetingHeight, IntField newRestoreHealthAbsolute, FloatField newRestoreHealthPercent, FloatField newRestoreHealthDelay, FloatField newCooldownPerTarget) {
        var index = ClientComponentsLookup.SwarmAbility;
        var component = (SwarmAbilityComponent)base.CreateComponent(index, typeof(SwarmAbilityComponent));
        component.activationDelay = newActivationDelay;
        component.targetingRadiusSqr = newTargetingRadiusSqr;
        component.targetingHeight = newTargetingHeight;
        component.restoreHealthAbsolute = newRestoreHealthAbsolute;
        component.restoreHealthPercent = newRestoreHealthPercent;
        component.restoreHealthDelay = newRestoreHealthDelay;
        component.cooldownPerTarget = newCooldownPerTarget;
        // The component is attached only after all seven fields are written, so listeners on the
        // add event never see a partly filled configuration.
        base.AddComponent(index, component);
    }
}
