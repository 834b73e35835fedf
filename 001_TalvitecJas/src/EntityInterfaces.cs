/*
 * Declares the capability interfaces an entity can implement, one per piece of gameplay data, so
 * code can work with that data without knowing the concrete entity type. Most interfaces pair a
 * read-only component getter and a has-property with Add, Replace and Remove methods. In every one
 * of them, Add and Replace take identical parameter lists, so switching a call between them needs
 * no change to its arguments. Flag interfaces instead expose a single settable bool and carry no
 * component value. Vector3 and Quaternion here are the UnityEngine types, brought in through the
 * aliases at the end of the imports.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Holds the boss configuration as one component, while the BigTurretBossState value lives in a
/// separate component below, so each can be replaced without touching the other.
/// </summary>
public interface IBigTurretBossEntity
{
    BigTurretBossComponent bigTurretBoss { get; }
    bool hasBigTurretBoss { get; }

    /// <summary>
    /// Arguments are positional and many share a type: five UintField values (hit points,
    /// regenerate per tick, regeneration segments, score for damage, score for kill) and two
    /// Vector3Field values (initial position and direction) can be swapped with no compile error,
    /// so callers must keep this exact order.
    /// </summary>
    void AddBigTurretBoss(StringField newModelAssetName, StringField newAiAssetName,
        Vector3Field newInitialPosition, Vector3Field newInitialDirection, UintField newHitPoints,
        FloatField newHitPointsRegenerateTickTime, UintField newHitPointsRegeneratePerTick,
        UintField newRegenerationSegments, UintField newScoreForDamage, UintField newScoreForKill,
        StringField newName);

    /// <summary>
    /// Any field added to the boss must be added to both this signature and AddBigTurretBoss, in
    /// the same position, to keep the two aligned.
    /// </summary>
    void ReplaceBigTurretBoss(StringField newModelAssetName, StringField newAiAssetName,
        Vector3Field newInitialPosition, Vector3Field newInitialDirection, UintField newHitPoints,
        FloatField newHitPointsRegenerateTickTime, UintField newHitPointsRegeneratePerTick,
        UintField newRegenerationSegments, UintField newScoreForDamage, UintField newScoreForKill,
        StringField newName);

    void RemoveBigTurretBoss();
}

public interface IBigTurretBossStateEntity
{
    BigTurretBossStateComponent bigTurretBossState { get; }
    bool hasBigTurretBossState { get; }

    void AddBigTurretBossState(BigTurretBossState newValue);
    void ReplaceBigTurretBossState(BigTurretBossState newValue);
    void RemoveBigTurretBossState();
}

public interface IBlockedMapAreaEntity
{
    BlockedMapAreaComponent blockedMapArea { get; }
    bool hasBlockedMapArea { get; }

    void AddBlockedMapArea(StringField newId);
    void ReplaceBlockedMapArea(StringField newId);
    void RemoveBlockedMapArea();
}

public interface IBodyRotationEntity
{
    BodyRotationComponent bodyRotation { get; }
    bool hasBodyRotation { get; }

    void AddBodyRotation(Quaternion newValue);
    void ReplaceBodyRotation(Quaternion newValue);
    void RemoveBodyRotation();
}

/// <summary>
/// A marker flag: it is turned on or off by setting the property, with no component value and no
/// separate Add or Remove methods.
/// </summary>
public interface IBossActiveEntity
{
    bool isBossActive { get; set; }
}

public interface IBossTargetingEnabledEntity
{
    bool isBossTargetingEnabled { get; set; }
}

public interface IBotEntity
{
    BotComponent bot { get; }
    bool hasBot { get; }

    /// <summary>
    /// The drop team name is a Maybe&lt;string&gt;, so a bot without a team is expressed through
    /// the type rather than a sentinel string.
    /// </summary>
    void AddBot(Maybe<string> newDropTeamName);
    void ReplaceBot(Maybe<string> newDropTeamName);
    void RemoveBot();
}

public interface ICanBeAttackedByAllyEntity
{
    bool isCanBeAttackedByAlly { get; set; }
}

public interface ICharacterEntity
{
    CharacterComponent character { get; }
    bool hasCharacter { get; }

    /// <summary>
    /// Perk levels are taken as IReadOnlyDictionary&lt;int, int&gt;, so the parameter type gives
    /// callers of this method no way to edit the map.
    /// </summary>
    void AddCharacter(BlueprintId newId, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels);
    void ReplaceCharacter(BlueprintId newId, int newLevel, IReadOnlyDictionary<int, int> newPerksLevels);
    void RemoveCharacter();
}

public interface ICharacterSlotNumberEntity
{
    CharacterSlotNumberComponent characterSlotNumber { get; }
    bool hasCharacterSlotNumber { get; }

    void AddCharacterSlotNumber(uint newValue);
    void ReplaceCharacterSlotNumber(uint newValue);
    void RemoveCharacterSlotNumber();
}

public interface IClientOnlyAbilityEntity
{
    bool isClientOnlyAbility { get; set; }
}

public interface IClientRemoteTimeEntity
{
    ClientRemoteTimeComponent clientRemoteTime { get; }
    bool hasClientRemoteTime { get; }

    /// <summary>
    /// The frame is a uint counter, while time and server time are both float and can be swapped
    /// silently, so newTime must stay before newServerTime.
    /// </summary>
    void AddClientRemoteTime(uint newFrame, float newTime, float newServerTime);
    void ReplaceClientRemoteTime(uint newFrame, float newTime, float newServerTime);
    void RemoveClientRemoteTime();
}

public interface IContestZoneScoreEntity
{
    ContestZoneScoreComponent contestZoneScore { get; }
    bool hasContestZoneScore { get; }

    /// <summary>
    /// Both arguments are Dictionary&lt;Team, int&gt;, score first and player count second, so the
    /// compiler will not catch them being swapped; being mutable Dictionary instances, unlike the
    /// perk map above, their type does not stop later edits.
    /// </summary>
    void AddContestZoneScore(Dictionary<Team, int> newScore, Dictionary<Team, int> newPlayerCount);
    void ReplaceContestZoneScore(Dictionary<Team, int> newScore, Dictionary<Team, int> newPlayerCount);
    void RemoveContestZoneScore();
}

public interface IContestZoneStateEntity
{
    ContestZoneStateComponent contestZoneState { get; }
    bool hasContestZoneState { get; }

    /// <summary>
    /// Event count and both teams' blocked-area counts are all IntField and differ only by
    /// position; the zone state type is nested inside ContestZoneStateComponent and must be
    /// referenced through it.
    /// </summary>
    void AddContestZoneState(IntField newEventCount, FloatField newStateSwitchTime,
        IntField newTeamABlockedAreaCount, IntField newTeamBBlockedAreaCount,
        ContestZoneStateComponent.ZoneState newState);

    void ReplaceContestZoneState(IntField newEventCount, FloatField newStateSwitchTime,
        IntField newTeamABlockedAreaCount, IntField newTeamBBlockedAreaCount,
        ContestZoneStateComponent.ZoneState newState);

    void RemoveContestZoneState();
}

public interface ICooldownDescriptionEntity
{
    CooldownDescriptionComponent cooldownDescription { get; }
    bool hasCooldownDescription { get; }

    void AddCooldownDescription(ICooldownDescription newValue);
    void ReplaceCooldownDescription(ICooldownDescription newValue);
    void RemoveCooldownDescription();
}

public interface IDamageAbsorberEntity
{
    DamageAbsorberComponent damageAbsorber { get; }
    bool hasDamageAbsorber { get; }

    /// <summary>
    /// The defended entity is named by a CcgEntityId rather than an entity reference, and this
    /// signature puts no range on the int priority.
    /// </summary>
    void AddDamageAbsorber(CcgEntityId newDefendId, int newPriority);
    void ReplaceDamageAbsorber(CcgEntityId newDefendId, int newPriority);
    void RemoveDamageAbsorber();
}

public interface IDamageZoneDescriptionEntity
{
    DamageZoneDescriptionComponent damageZoneDescription { get; }
    bool hasDamageZoneDescription { get; }

    /// <summary>
    /// Damage is unsigned, while the damage group type is a signed IntField and the shield switch
    /// is a BoolField.
    /// </summary>
    void AddDamageZoneDescription(UintField newDamage, IntField newDamageGroupType, BoolField newDamageShields);
    void ReplaceDamageZoneDescription(UintField newDamage, IntField newDamageGroupType, BoolField newDamageShields);
    void RemoveDamageZoneDescription();
}

public interface IDamageZoneGeneratorEntity
{
    DamageZoneGeneratorComponent damageZoneGenerator { get; }
    bool hasDamageZoneGenerator { get; }

    /// <summary>
    /// Zone height, zone radius and lifetime are all FloatField, with the ground-centre BoolField
    /// between radius and lifetime, so reordering these arguments still compiles.
    /// </summary>
    void AddDamageZoneGenerator(StringField newAsset, FloatField newZoneHeight, FloatField newZoneRadius,
        BoolField newZoneToGroundCenterPoint, FloatField newLifeTime);

    void ReplaceDamageZoneGenerator(StringField newAsset, FloatField newZoneHeight, FloatField newZoneRadius,
        BoolField newZoneToGroundCenterPoint, FloatField newLifeTime);

    void RemoveDamageZoneGenerator();
}

public interface IDamageZoneGroupRefEntity
{
    DamageZoneGroupRefComponent damageZoneGroupRef { get; }
    bool hasDamageZoneGroupRef { get; }

    void AddDamageZoneGroupRef(DamageZoneGroupId newGroupId);
    void ReplaceDamageZoneGroupRef(DamageZoneGroupId newGroupId);
    void RemoveDamageZoneGroupRef();
}

public interface IDamageZoneGroupsMapEntity
{
    DamageZoneGroupsMapComponent damageZoneGroupsMap { get; }
    bool hasDamageZoneGroupsMap { get; }

    /// <summary>
    /// Zones are a list of (string, DamageZoneGroupId) tuples rather than a dictionary, so the type
    /// keeps insertion order and does not prevent the same string appearing twice.
    /// </summary>
    void AddDamageZoneGroupsMap(List<(string, DamageZoneGroupId)> newZones);
    void ReplaceDamageZoneGroupsMap(List<(string, DamageZoneGroupId)> newZones);
    void RemoveDamageZoneGroupsMap();
}

public interface IDeactivatedInThisFrameEntity
{
    DeactivatedInThisFrameComponent deactivatedInThisFrame { get; }
    bool hasDeactivatedInThisFrame { get; }

    void AddDeactivatedInThisFrame(DeactivationReason newReason);
    void ReplaceDeactivatedInThisFrame(DeactivationReason newReason);
    void RemoveDeactivatedInThisFrame();
}

public interface IDeadEntity
{
    DeadComponent dead { get; }
    bool hasDead { get; }

    /// <summary>
    /// The killer is a Maybe&lt;CcgActorId&gt;, so a death can be recorded with no killer; the time
    /// is a plain float.
    /// </summary>
    void AddDead(Maybe<CcgActorId> newKillerId, float newTime);
    void ReplaceDead(Maybe<CcgActorId> newKillerId, float newTime);
    void RemoveDead();
}

public interface IDestroyEntity
{
    DestroyComponent destroy { get; }
    bool hasDestroy { get; }

    /// <summary>
    /// The delay is a float, and this signature gives it no lower bound.
    /// </summary>
    void AddDestroy(float newDelay);
    void ReplaceDestroy(float newDelay);
    void RemoveDestroy();
}

public interface IDirectionEntity
{
    DirectionComponent direction { get; }
    bool hasDirection { get; }

    void AddDirection(Vector3 newValue);
    void ReplaceDirection(Vector3 newValue);
    void RemoveDirection();
}

public interface IDisabledWeaponEntity
{
    bool isDisabledWeapon { get; set; }
}

public interface IDotEffectOnDamageTriggerEntity
{
    DotEffectOnDamageTriggerComponent dotEffectOnDamageTrigger { get; }
    bool hasDotEffectOnDamageTrigger { get; }

    /// <summary>
    /// The same DamageKind type serves here as newDamageMask and in IEffectStateEntity as a single
    /// newDamageKind.
    /// </summary>
    void AddDotEffectOnDamageTrigger(CcgEntityId newDamageSourceId, DamageKind newDamageMask);
    void ReplaceDotEffectOnDamageTrigger(CcgEntityId newDamageSourceId, DamageKind newDamageMask);
    void RemoveDotEffectOnDamageTrigger();
}

public interface IDotEffectSettingsEntity
{
    DotEffectSettingsComponent dotEffectSettings { get; }
    bool hasDotEffectSettings { get; }

    void AddDotEffectSettings(DotEffectSettings newSettings);
    void ReplaceDotEffectSettings(DotEffectSettings newSettings);
    void RemoveDotEffectSettings();
}

public interface IDropItemAbilityActivationParametersEntity
{
    DropItemAbilityActivationParametersComponent dropItemAbilityActivationParameters { get; }
    bool hasDropItemAbilityActivationParameters { get; }

    /// <summary>
    /// Position and direction are both Vector3Field, and lifetime and spawn delay are both
    /// FloatField, so each pair can be swapped without a compile error.
    /// </summary>
    void AddDropItemAbilityActivationParameters(StringField newAssetName, UintField newHitPoints,
        FloatField newLifeTime, Vector3Field newPosition, Vector3Field newDirection,
        BoolField newCanBeAttackedByAlly, FloatField newSpawnDelay);

    void ReplaceDropItemAbilityActivationParameters(StringField newAssetName, UintField newHitPoints,
        FloatField newLifeTime, Vector3Field newPosition, Vector3Field newDirection,
        BoolField newCanBeAttackedByAlly, FloatField newSpawnDelay);

    void RemoveDropItemAbilityActivationParameters();
}

public interface IDropItemEntity
{
    DropItemComponent dropItem { get; }
    bool hasDropItem { get; }

    void AddDropItem(StringField newAssetName);
    void ReplaceDropItem(StringField newAssetName);
    void RemoveDropItem();
}

public interface IDropItemTurretAbilityActivationParametersEntity
{
    DropItemTurretAbilityActivationParametersComponent dropItemTurretAbilityActivationParameters { get; }
    bool hasDropItemTurretAbilityActivationParameters { get; }

    /// <summary>
    /// Weapon ids and weapon damage arrive as two separate lists, and nothing in this signature
    /// requires them to have equal lengths.
    /// </summary>
    void AddDropItemTurretAbilityActivationParameters(StringField newAssetName, UintField newHitPoints,
        FloatField newLifeTime, Vector3Field newPosition, Vector3Field newDirection,
        ListOfStrings newWeaponId, ListOfUint newWeaponDamage, FloatField newSpawnDelay);

    void ReplaceDropItemTurretAbilityActivationParameters(StringField newAssetName, UintField newHitPoints,
        FloatField newLifeTime, Vector3Field newPosition, Vector3Field newDirection,
        ListOfStrings newWeaponId, ListOfUint newWeaponDamage, FloatField newSpawnDelay);

    void RemoveDropItemTurretAbilityActivationParameters();
}

public interface IDropItemTurretAbilitySettingsEntity
{
    DropItemTurretAbilitySettingsComponent dropItemTurretAbilitySettings { get; }
    bool hasDropItemTurretAbilitySettings { get; }

    /// <summary>
    /// Settings arrive as a raw List&lt;byte&gt;, and this contract exposes no structure for its
    /// contents.
    /// </summary>
    void AddDropItemTurretAbilitySettings(List<byte> newSettingsBuffer);
    void ReplaceDropItemTurretAbilitySettings(List<byte> newSettingsBuffer);
    void RemoveDropItemTurretAbilitySettings();
}

public interface IDropItemWallShieldAbilitySettingsEntity
{
    DropItemWallShieldAbilitySettingsComponent dropItemWallShieldAbilitySettings { get; }
    bool hasDropItemWallShieldAbilitySettings { get; }

    void AddDropItemWallShieldAbilitySettings(List<byte> newSettingsBuffer);
    void ReplaceDropItemWallShieldAbilitySettings(List<byte> newSettingsBuffer);
    void RemoveDropItemWallShieldAbilitySettings();
}

public interface IDropTeamEntity
{
    bool isDropTeam { get; set; }
}

public interface IDropTeamMemberEntity
{
    DropTeamMemberComponent dropTeamMember { get; }
    bool hasDropTeamMember { get; }

    void AddDropTeamMember(DropTeamMemberCharacter newCharacter, List<DropTeamMemberWeapon> newWeapons);
    void ReplaceDropTeamMember(DropTeamMemberCharacter newCharacter, List<DropTeamMemberWeapon> newWeapons);
    void RemoveDropTeamMember();
}

public interface IDropTeamSlotEntity
{
    DropTeamSlotComponent dropTeamSlot { get; }
    bool hasDropTeamSlot { get; }

    /// <summary>
    /// The slot is a uint, so the type itself rules out negative slot numbers.
    /// </summary>
    void AddDropTeamSlot(uint newValue);
    void ReplaceDropTeamSlot(uint newValue);
    void RemoveDropTeamSlot();
}

public interface IDynamicEnvironmentEntity
{
    DynamicEnvironmentComponent dynamicEnvironment { get; }
    bool hasDynamicEnvironment { get; }

    /// <summary>
    /// Unlike most interfaces here, this one takes plain string, float and bool values rather than
    /// field wrapper types.
    /// </summary>
    void AddDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart);
    void ReplaceDynamicEnvironment(string newId, float newTimeScale, bool newActiveOnStart);
    void RemoveDynamicEnvironment();
}

public interface IDynamicEnvironmentLinkEntity
{
    DynamicEnvironmentLinkComponent dynamicEnvironmentLink { get; }
    bool hasDynamicEnvironmentLink { get; }

    /// <summary>
    /// The linked dynamic object is referenced by its CcgEntityId, and the Vector3 offset is stored
    /// alongside that id.
    /// </summary>
    void AddDynamicEnvironmentLink(CcgEntityId newDynamicObjectId, Vector3 newOffset);
    void ReplaceDynamicEnvironmentLink(CcgEntityId newDynamicObjectId, Vector3 newOffset);
    void RemoveDynamicEnvironmentLink();
}

public interface IDynamicEnvironmentObjectTimeEntity
{
    DynamicEnvironmentObjectTimeComponent dynamicEnvironmentObjectTime { get; }
    bool hasDynamicEnvironmentObjectTime { get; }

    void AddDynamicEnvironmentObjectTime(float newTime);
    void ReplaceDynamicEnvironmentObjectTime(float newTime);
    void RemoveDynamicEnvironmentObjectTime();
}

public interface IEffectStateEntity
{
    EffectStateComponent effectState { get; }
    bool hasEffectState { get; }

    /// <summary>
    /// Duration and time to destroy are both float, and damage amount and stack amount are both
    /// uint, so each adjacent pair can be swapped silently.
    /// </summary>
    void AddEffectState(CcgEntityId newVictimId, DamageKind newDamageKind, float newDuration,
        float newTimeToDestroy, uint newDamageAmount, uint newStackAmount);

    void ReplaceEffectState(CcgEntityId newVictimId, DamageKind newDamageKind, float newDuration,
        float newTimeToDestroy, uint newDamageAmount, uint newStackAmount);

    void RemoveEffectState();
}

public interface IEntityIdentityEntity
{
    EntityIdentityComponent entityIdentity { get; }
    bool hasEntityIdentity { get; }

    /// <summary>
    /// CcgEntityId is also the type that the absorber, damage-over-time trigger, environment link,
    /// effect state and Hank ability interfaces use to refer to other entities.
    /// </summary>
    void AddEntityIdentity(CcgEntityId newValue);
    void ReplaceEntityIdentity(CcgEntityId newValue);
    void RemoveEntityIdentity();
}

public interface IGameEntity
{
    GameComponent game { get; }
    bool hasGame { get; }

    /// <summary>
    /// The two trailing bools, metadata received and initial data received, are adjacent and share
    /// a type, so their order matters.
    /// </summary>
    void AddGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived,
        bool newInitialDataReceived);

    void ReplaceGame(Talvitec.Jas.Shared.Model.GameId newId, string newGameMode, string newMap, bool newMetaDataReceived,
        bool newInitialDataReceived);

    void RemoveGame();
}

public interface IGameStateEntity
{
    GameStateComponent gameState { get; }
    bool hasGameState { get; }

    void AddGameState(GameStates newState);
    void ReplaceGameState(GameStates newState);
    void RemoveGameState();
}

public interface IGrantBeaconPointsToTeamGlobalEventEntity
{
    GrantBeaconPointsToTeamGlobalEventComponent grantBeaconPointsToTeamGlobalEvent { get; }
    bool hasGrantBeaconPointsToTeamGlobalEvent { get; }

    /// <summary>
    /// The points amount is a signed IntField, so this signature does not prevent a negative value.
    /// </summary>
    void AddGrantBeaconPointsToTeamGlobalEvent(IntField newPointsAmount);
    void ReplaceGrantBeaconPointsToTeamGlobalEvent(IntField newPointsAmount);
    void RemoveGrantBeaconPointsToTeamGlobalEvent();
}

public interface IHankAbilityEntity
{
    HankAbilityComponent hankAbility { get; }
    bool hasHankAbility { get; }

    /// <summary>
    /// Duration, cooldown and stop time are three FloatField values in a row, followed by the
    /// IntField temporary HP, a FloatField speed factor and the absorber's CcgEntityId.
    /// </summary>
    void AddHankAbility(FloatField newDuration, FloatField newCooldown, FloatField newStopTime,
        IntField newTemporaryHp, FloatField newSpeedFactor, CcgEntityId newAbsorberId);

    void ReplaceHankAbility(FloatField newDuration, FloatField newCooldown, FloatField newStopTime,
        IntField newTemporaryHp, FloatField newSpeedFactor, CcgEntityId newAbsorberId);

    void RemoveHankAbility();
}

public interface IHealthEntity
{
    HealthComponent health { get; }
    bool hasHealth { get; }

    /// <summary>
    /// Health is a uint, so a caller deriving a new value by subtraction must clamp it first: in
    /// unchecked C# arithmetic, 5 minus 8 wraps around to 4294967293 instead of going negative.
    /// </summary>
    void AddHealth(uint newValue);
    void ReplaceHealth(uint newValue);
    void RemoveHealth();
}
