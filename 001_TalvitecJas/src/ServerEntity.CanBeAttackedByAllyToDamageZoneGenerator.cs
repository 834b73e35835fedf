/*
 * Gives ServerEntity typed access to a run of Entitas components, each addressed by its index in
 * ServerComponentsLookup. Marker components appear as bool properties. Their setter adds or
 * removes the component only when the requested state differs from the current one, and it reuses
 * a pooled instance when one exists. Data components get a typed getter, a has-check, and Add,
 * Replace and Remove methods. Add and Replace both take an instance from CreateComponent, assign
 * every field, then pass it to the base Entity. Callers should check the has-property before
 * reading or removing, and use Replace when the component may already be present.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.TestKit;
using UnityEngine;
using WeaponMetaDefinitionsComponent = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent;

public sealed partial class ServerEntity : Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity,
    IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity,
    IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity,
    IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity,
    IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity,
    IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity,
    IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity,
    IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity,
    IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity,
    IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity,
    IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity,
    IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity,
    IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity,
    IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity,
    IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity,
    IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity,
    IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity,
    ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity,
    IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity,
    IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity,
    IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity,
    IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity,
    IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity,
    ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity,
    IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity,
    ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity,
    ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity,
    ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity,
    ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity,
    IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity,
    IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity,
    IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity
{
    // Marker component with no data, so the whole state is its presence. For example, on an entity
    // without the component and with an empty pool, setting true attaches
    // canBeAttackedByAllyComponent. Setting true again does nothing. Setting false removes it, and
    // Entitas pushes that instance into the pool, so the pool count is 1. Setting true once more
    // pops that same instance, and the pool count returns to 0.
    public bool isCanBeAttackedByAlly
    {
        get
        {
            // Presence of the component is the value; there is no field to read.
            return HasComponent(ServerComponentsLookup.CanBeAttackedByAlly);
        }
        set
        {
            // Entitas throws when adding a component that is already present or removing one that
            // is absent, so repeated assignments of the same value must be skipped here.
            if (value != isCanBeAttackedByAlly)
            {
                var index = ServerComponentsLookup.CanBeAttackedByAlly;
                if (value)
                {
                    // Entitas returns removed components to this per-index pool, so a previously
                    // removed instance is reused before falling back to the field.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : canBeAttackedByAllyComponent;

                    // AddComponent marks the entity as changed, so groups and reactive systems
                    // that match on this marker pick the entity up.
                    AddComponent(index, component);
                }
                else
                {
                    // RemoveComponent returns the instance to the pool for this index, which is
                    // what the Pop above later draws from.
                    RemoveComponent(index);
                }
            }
        }
    }
    
    // Entitas throws when the component is absent, so check hasCharacter first.
    public CharacterComponent character { get { return (CharacterComponent)GetComponent(ServerComponentsLookup.Character); } }
    public bool hasCharacter { get { return HasComponent(ServerComponentsLookup.Character); } }
    
    // Fails if a Character component is already attached; use ReplaceCharacter when the entity may
    // already have one.
    public void AddCharacter(BlueprintId newId, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = ServerComponentsLookup.Character;
        // CreateComponent may hand back a pooled instance that still holds values from an earlier
        // owner, which is why every field is assigned before attaching.
        var component = (CharacterComponent)CreateComponent(index, typeof(CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        // The dictionary is stored by reference, so later changes the caller makes to it are
        // visible through character.perksLevels.
        component.perksLevels = newPerksLevels;
        AddComponent(index, component);
    }

    // Adds the component if absent, otherwise swaps it in and returns the old instance to the
    // pool. A fresh instance is always built rather than mutating the existing one, so the old one
    // is never edited while other code may still hold it.
    public void ReplaceCharacter(BlueprintId newId, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels) {
        var index = ServerComponentsLookup.Character;
        var component = (CharacterComponent)CreateComponent(index, typeof(CharacterComponent));
        component.id = newId;
        component.level = newLevel;
        component.perksLevels = newPerksLevels;
        ReplaceComponent(index, component);
    }

    // Throws if no Character component is attached; pair it with hasCharacter when presence is
    // uncertain.
    public void RemoveCharacter() {
        RemoveComponent(ServerComponentsLookup.Character);
    }
    
    // Throws when absent; hasCharacterDropTeamSlotNumber guards reads.
    public CharacterDropTeamSlotNumberComponent characterDropTeamSlotNumber { get { return (CharacterDropTeamSlotNumberComponent)GetComponent(ServerComponentsLookup.CharacterDropTeamSlotNumber); } }
    public bool hasCharacterDropTeamSlotNumber { get { return HasComponent(ServerComponentsLookup.CharacterDropTeamSlotNumber); } }
    
    // Adding while the component already exists fails; slotNumber is unsigned, so negative slot
    // numbers cannot be stored.
    public void AddCharacterDropTeamSlotNumber(uint newSlotNumber) {
        var index = ServerComponentsLookup.CharacterDropTeamSlotNumber;
        var component = (CharacterDropTeamSlotNumberComponent)CreateComponent(index, typeof(CharacterDropTeamSlotNumberComponent));
        component.slotNumber = newSlotNumber;
        AddComponent(index, component);
    }

    // Use this when the slot number may already be set; it attaches the component if missing.
    public void ReplaceCharacterDropTeamSlotNumber(uint newSlotNumber) {
        var index = ServerComponentsLookup.CharacterDropTeamSlotNumber;
        var component = (CharacterDropTeamSlotNumberComponent)CreateComponent(index, typeof(CharacterDropTeamSlotNumberComponent));
        component.slotNumber = newSlotNumber;
        ReplaceComponent(index, component);
    }

    public void RemoveCharacterDropTeamSlotNumber() {
        RemoveComponent(ServerComponentsLookup.CharacterDropTeamSlotNumber);
    }
    
    // Read accessor; like the others it throws if the component is missing rather than returning
    // null.
    public CharacterSlotNumberComponent characterSlotNumber { get { return (CharacterSlotNumberComponent)GetComponent(ServerComponentsLookup.CharacterSlotNumber); } }
    public bool hasCharacterSlotNumber { get { return HasComponent(ServerComponentsLookup.CharacterSlotNumber); } }

    // Same pooled-instance rule as the other Add methods: value is always overwritten before
    // attaching.
    public void AddCharacterSlotNumber(uint newValue) {
        var index = ServerComponentsLookup.CharacterSlotNumber;
        var component = (CharacterSlotNumberComponent)CreateComponent(index, typeof(CharacterSlotNumberComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replaces through a new instance, so a caller holding the previous component keeps the old
    // value until it reads again.
    public void ReplaceCharacterSlotNumber(uint newValue) {
        var index = ServerComponentsLookup.CharacterSlotNumber;
        var component = (CharacterSlotNumberComponent)CreateComponent(index, typeof(CharacterSlotNumberComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws if the slot number was never added.
    public void RemoveCharacterSlotNumber() {
        RemoveComponent(ServerComponentsLookup.CharacterSlotNumber);
    }

    // Marker property that follows the same change-only add/remove and pool-reuse steps as
    // isCanBeAttackedByAlly, falling back to cheatsAllowedComponent when the pool is empty.
    public bool isCheatsAllowed
    {
        get
        {
            return HasComponent(ServerComponentsLookup.CheatsAllowed);
        }
        set
        {
            // Skipping unchanged values keeps the base class from throwing on a duplicate add or a
            // missing remove.
            if (value != isCheatsAllowed)
            {
                var index = ServerComponentsLookup.CheatsAllowed;
                if (value)
                {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : cheatsAllowedComponent;

                    AddComponent(index, component);
                }
                else
                {
                    RemoveComponent(index);
                }
            }
        }
    }

    // Marker property with the same pattern, falling back to clientOnlyAbilityComponent when the
    // pool is empty.
    public bool isClientOnlyAbility
    {
        get
        {
            return HasComponent(ServerComponentsLookup.ClientOnlyAbility);
        }
        set
        {
            // Without this check, setting true twice would hit the duplicate-add error in Entitas.
            if (value != isClientOnlyAbility)
            {
                var index = ServerComponentsLookup.ClientOnlyAbility;
                if (value)
                {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : clientOnlyAbilityComponent;

                    AddComponent(index, component);
                }
                else
                {
                    RemoveComponent(index);
                }
            }
        }
    }
    
    // Holds a frame number and two float times that are written together, so read them from one
    // component instance rather than mixing values from separate reads across a Replace.
    public ClientRemoteTimeComponent clientRemoteTime { get { return (ClientRemoteTimeComponent)GetComponent(ServerComponentsLookup.ClientRemoteTime); } }
    public bool hasClientRemoteTime { get { return HasComponent(ServerComponentsLookup.ClientRemoteTime); } }

    // All three values must be supplied at once; there is no way to set only one of them.
    public void AddClientRemoteTime(uint newFrame, float newTime, float newServerTime) {
        var index = ServerComponentsLookup.ClientRemoteTime;
        var component = (ClientRemoteTimeComponent)CreateComponent(index, typeof(ClientRemoteTimeComponent));
        component.frame = newFrame;
        component.time = newTime;
        component.serverTime = newServerTime;
        AddComponent(index, component);
    }

    // Updating all three fields in a single Replace keeps frame, time and serverTime consistent
    // for any system that reacts to the change.
    public void ReplaceClientRemoteTime(uint newFrame, float newTime, float newServerTime) {
        var index = ServerComponentsLookup.ClientRemoteTime;
        var component = (ClientRemoteTimeComponent)CreateComponent(index, typeof(ClientRemoteTimeComponent));
        component.frame = newFrame;
        component.time = newTime;
        component.serverTime = newServerTime;
        ReplaceComponent(index, component);
    }

    public void RemoveClientRemoteTime() {
        RemoveComponent(ServerComponentsLookup.ClientRemoteTime);
    }
    
    // Throws when the entity has no ConnectionsCount; check hasConnectionsCount first.
    public ConnectionsCountComponent connectionsCount { get { return (ConnectionsCountComponent)GetComponent(ServerComponentsLookup.ConnectionsCount); } }
    public bool hasConnectionsCount { get { return HasComponent(ServerComponentsLookup.ConnectionsCount); } }

    // The count is a signed int, and nothing here rejects negative values.
    public void AddConnectionsCount(int newValue) {
        var index = ServerComponentsLookup.ConnectionsCount;
        var component = (ConnectionsCountComponent)CreateComponent(index, typeof(ConnectionsCountComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Attaches the count if missing, so it suits per-frame updates where presence is not known.
    public void ReplaceConnectionsCount(int newValue) {
        var index = ServerComponentsLookup.ConnectionsCount;
        var component = (ConnectionsCountComponent)CreateComponent(index, typeof(ConnectionsCountComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveConnectionsCount() {
        RemoveComponent(ServerComponentsLookup.ConnectionsCount);
    }
    
    // Both score and playerCount are Team-keyed dictionaries held by reference.
    public ContestZoneScoreComponent contestZoneScore { get { return (ContestZoneScoreComponent)GetComponent(ServerComponentsLookup.ContestZoneScore); } }
    public bool hasContestZoneScore { get { return HasComponent(ServerComponentsLookup.ContestZoneScore); } }

    // The dictionaries are not copied, so mutating them in place changes the stored score without
    // a Replace and without any change notification from Entitas.
    public void AddContestZoneScore(Dictionary<Team, int> newScore, Dictionary<Team, int> newPlayerCount) {
        var index = ServerComponentsLookup.ContestZoneScore;
        var component = (ContestZoneScoreComponent)CreateComponent(index, typeof(ContestZoneScoreComponent));
        component.score = newScore;
        component.playerCount = newPlayerCount;
        AddComponent(index, component);
    }

    // Calling Replace, even with the same dictionary objects, is what produces a
    // component-replaced event for listeners.
    public void ReplaceContestZoneScore(Dictionary<Team, int> newScore, Dictionary<Team, int> newPlayerCount) {
        var index = ServerComponentsLookup.ContestZoneScore;
        var component = (ContestZoneScoreComponent)CreateComponent(index, typeof(ContestZoneScoreComponent));
        component.score = newScore;
        component.playerCount = newPlayerCount;
        ReplaceComponent(index, component);
    }

    public void RemoveContestZoneScore() {
        RemoveComponent(ServerComponentsLookup.ContestZoneScore);
    }

    // Throws if absent; hasContestZoneState guards reads.
    public ContestZoneStateComponent contestZoneState { get { return (ContestZoneStateComponent)GetComponent(ServerComponentsLookup.ContestZoneState); } }
    public bool hasContestZoneState { get { return HasComponent(ServerComponentsLookup.ContestZoneState); } }

    // Sets five values in one step, including the State property of the nested ZoneState enum.
    public void AddContestZoneState(IntField newEventCount, FloatField newStateSwitchTime, IntField newTeamABlockedAreaCount, IntField newTeamBBlockedAreaCount, ContestZoneStateComponent.ZoneState newState) {
        var index = ServerComponentsLookup.ContestZoneState;
        var component = (ContestZoneStateComponent)CreateComponent(index, typeof(ContestZoneStateComponent));
        component.eventCount = newEventCount;
        component.stateSwitchTime = newStateSwitchTime;
        component.teamABlockedAreaCount = newTeamABlockedAreaCount;
        component.teamBBlockedAreaCount = newTeamBBlockedAreaCount;
        // State is assigned through a property, unlike the plain fields above it, so any logic in
        // its setter runs here.
        component.State = newState;
        AddComponent(index, component);
    }

    // Builds a new component with all five values, so partial updates still have to pass the
    // unchanged values back in.
    public void ReplaceContestZoneState(IntField newEventCount, FloatField newStateSwitchTime, IntField newTeamABlockedAreaCount, IntField newTeamBBlockedAreaCount, ContestZoneStateComponent.ZoneState newState) {
        var index = ServerComponentsLookup.ContestZoneState;
        var component = (ContestZoneStateComponent)CreateComponent(index, typeof(ContestZoneStateComponent));
        component.eventCount = newEventCount;
        component.stateSwitchTime = newStateSwitchTime;
        component.teamABlockedAreaCount = newTeamABlockedAreaCount;
        component.teamBBlockedAreaCount = newTeamBBlockedAreaCount;
        component.State = newState;
        ReplaceComponent(index, component);
    }

    // Throws if no ContestZoneState is attached.
    public void RemoveContestZoneState() {
        RemoveComponent(ServerComponentsLookup.ContestZoneState);
    }

    // The stored value is an ICooldownDescription interface, so the concrete cooldown type is
    // whatever the caller supplied.
    public CooldownDescriptionComponent cooldownDescription { get { return (CooldownDescriptionComponent)GetComponent(ServerComponentsLookup.CooldownDescription); } }
    public bool hasCooldownDescription { get { return HasComponent(ServerComponentsLookup.CooldownDescription); } }


    // A null description is not rejected here; readers of cooldownDescription.value must handle
    // whatever was stored.
    public void AddCooldownDescription(ICooldownDescription newValue) {
        var index = ServerComponentsLookup.CooldownDescription;
        var component = (CooldownDescriptionComponent)CreateComponent(index, typeof(CooldownDescriptionComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Adds the description if missing, otherwise swaps in a new component holding the new value.
    public void ReplaceCooldownDescription(ICooldownDescription newValue) {
        var index = ServerComponentsLookup.CooldownDescription;
        var component = (CooldownDescriptionComponent)CreateComponent(index, typeof(CooldownDescriptionComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveCooldownDescription() {
        RemoveComponent(ServerComponentsLookup.CooldownDescription);
    }
    
    // Throws if absent; check hasDamageAbsorber first.
    public DamageAbsorberComponent damageAbsorber { get { return (DamageAbsorberComponent)GetComponent(ServerComponentsLookup.DamageAbsorber); } }
    public bool hasDamageAbsorber { get { return HasComponent(ServerComponentsLookup.DamageAbsorber); } }

    // Stores the id of the entity being defended together with an integer priority; both are set
    // before attaching because the component may come from a pool.
    public void AddDamageAbsorber(CcgEntityId newDefendId, int newPriority) {
        var index = ServerComponentsLookup.DamageAbsorber;
        var component = (DamageAbsorberComponent)CreateComponent(index, typeof(DamageAbsorberComponent));
        component.defendId = newDefendId;
        component.priority = newPriority;
        AddComponent(index, component);
    }

    // Use when the absorber may already exist, for example to change its priority.
    public void ReplaceDamageAbsorber(CcgEntityId newDefendId, int newPriority) {
        var index = ServerComponentsLookup.DamageAbsorber;
        var component = (DamageAbsorberComponent)CreateComponent(index, typeof(DamageAbsorberComponent));
        component.defendId = newDefendId;
        component.priority = newPriority;
        ReplaceComponent(index, component);
    }

    public void RemoveDamageAbsorber() {
        RemoveComponent(ServerComponentsLookup.DamageAbsorber);
    }

    // Throws if the entity has no DamageFactorOf component.
    public DamageFactorOfComponent damageFactorOf { get { return (DamageFactorOfComponent)GetComponent(ServerComponentsLookup.DamageFactorOf); } }
    public bool hasDamageFactorOf { get { return HasComponent(ServerComponentsLookup.DamageFactorOf); } }

    // Pairs the id in modEntityId with a float factor; this code does not limit the factor's
    // range.
    public void AddDamageFactorOf(CcgEntityId newModEntityId, float newValue) {
        var index = ServerComponentsLookup.DamageFactorOf;
        var component = (DamageFactorOfComponent)CreateComponent(index, typeof(DamageFactorOfComponent));
        component.modEntityId = newModEntityId;
        component.value = newValue;
        AddComponent(index, component);
    }

    // Swaps both fields at once, so the id and factor in the stored component always belong
    // together.
    public void ReplaceDamageFactorOf(CcgEntityId newModEntityId, float newValue) {
        var index = ServerComponentsLookup.DamageFactorOf;
        var component = (DamageFactorOfComponent)CreateComponent(index, typeof(DamageFactorOfComponent));
        component.modEntityId = newModEntityId;
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveDamageFactorOf() {
        RemoveComponent(ServerComponentsLookup.DamageFactorOf);
    }

    // damageStatistics maps entity ids to unsigned totals, and the map is shared by reference with
    // the caller.
    public DamageStatisticComponent damageStatistic { get { return (DamageStatisticComponent)GetComponent(ServerComponentsLookup.DamageStatistic); } }
    public bool hasDamageStatistic { get { return HasComponent(ServerComponentsLookup.DamageStatistic); } }

    // Adding twice fails; use ReplaceDamageStatistic when the entity may already track statistics.
    public void AddDamageStatistic(Dictionary<CcgEntityId, uint> newDamageStatistics) {
        var index = ServerComponentsLookup.DamageStatistic;
        var component = (DamageStatisticComponent)CreateComponent(index, typeof(DamageStatisticComponent));
        component.damageStatistics = newDamageStatistics;
        AddComponent(index, component);
    }

    // In-place edits to the dictionary raise no Entitas change event; calling Replace does.
    public void ReplaceDamageStatistic(Dictionary<CcgEntityId, uint> newDamageStatistics) {
        var index = ServerComponentsLookup.DamageStatistic;
        var component = (DamageStatisticComponent)CreateComponent(index, typeof(DamageStatisticComponent));
        component.damageStatistics = newDamageStatistics;
        ReplaceComponent(index, component);
    }

    public void RemoveDamageStatistic() {
        RemoveComponent(ServerComponentsLookup.DamageStatistic);
    }
    
    // Throws if absent; hasDamageZoneDescription guards reads.
    public DamageZoneDescriptionComponent damageZoneDescription { get { return (DamageZoneDescriptionComponent)GetComponent(ServerComponentsLookup.DamageZoneDescription); } }
    public bool hasDamageZoneDescription { get { return HasComponent(ServerComponentsLookup.DamageZoneDescription); } }

    // Sets the damage amount, the group type and the shield flag in one step, so a description is
    // never attached half filled.
    public void AddDamageZoneDescription(UintField newDamage, IntField newDamageGroupType, BoolField newDamageShields) {
        var index = ServerComponentsLookup.DamageZoneDescription;
        var component = (DamageZoneDescriptionComponent)CreateComponent(index, typeof(DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        AddComponent(index, component);
    }

    // Attaches the description if missing, otherwise replaces it and pools the old instance.
    public void ReplaceDamageZoneDescription(UintField newDamage, IntField newDamageGroupType, BoolField newDamageShields) {
        var index = ServerComponentsLookup.DamageZoneDescription;
        var component = (DamageZoneDescriptionComponent)CreateComponent(index, typeof(DamageZoneDescriptionComponent));
        component.damage = newDamage;
        component.damageGroupType = newDamageGroupType;
        component.damageShields = newDamageShields;
        ReplaceComponent(index, component);
    }

    // Throws if no description is attached.
    public void RemoveDamageZoneDescription() {
        RemoveComponent(ServerComponentsLookup.DamageZoneDescription);
    }
    
    // Read-only access here: the getter casts the slot at the DamageZoneGenerator index and throws
    // if the entity has none, so call hasDamageZoneGenerator first.
    public DamageZoneGeneratorComponent damageZoneGenerator { get { return (DamageZoneGeneratorComponent)GetComponent(ServerComponentsLookup.DamageZoneGenerator); } }
    public bool hasDamageZoneGenerator { get { return HasComponent(ServerComponentsLookup.DamageZoneGenerator); } }
}
