/*
 * Maps each component of the Meta context to a fixed integer index and keeps two parallel tables,
 * names and types, ordered by that same index. Entities use the index constants to get, add and
 * replace components, and matchers filter on them. MetaContext hands the two arrays to ContextInfo
 * when it is built. Every constant, the position of its name and the position of its type must
 * agree, and TotalComponents sets how many component slots the context reserves per entity.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;

/// <summary>
/// Indices run from 0 to 49 with no gaps, so each one addresses its own slot in an entity's
/// component array of length TotalComponents.
/// </summary>
public static class MetaComponentsLookup {

    /// <summary>
    /// Character is slot 0, so componentNames[0] is "Character" and componentTypes[0] is
    /// typeof(CharacterComponent); every later constant follows the same pattern.
    /// </summary>
    public const int Character = 0;
    public const int CharacterSlotNumber = 1;
    public const int Ability = 2;
    public const int ActivateByAbility = 3;
    public const int ClientOnlyAbility = 4;
    /// <summary>
    /// Indices 5 to 7 refer to types whose names have no Component suffix, so the type table lists
    /// HermitDotCharacterSettings, HermitDotGlobalSettings and HermitDotWeaponSettings as they
    /// stand.
    /// </summary>
    public const int HermitDotCharacterSettings = 5;
    public const int HermitDotGlobalSettings = 6;
    public const int HermitDotWeaponSettings = 7;
    public const int SpawnDelayRequired = 8;
    public const int SwarmAbility = 9;
    public const int TransportModeAbility = 10;
    public const int UltraShieldAbility = 11;
    public const int AgroDescription = 12;
    public const int Beacon = 13;
    public const int BeaconDescription = 14;
    public const int BigTurretBoss = 15;
    public const int BossActivation = 16;
    public const int BossActivationDescription = 17;
    public const int BossActivationSettings = 18;
    public const int BossDeathSequenceSettings = 19;
    public const int BossHealthHudSettings = 20;
    public const int Name = 21;
    public const int ContestZoneSettings = 22;
    public const int MultipleCooldownDescription = 23;
    public const int SimpleCooldownDescription = 24;
    public const int ToggleCooldownDescription = 25;
    public const int DeathZone = 26;
    public const int AnimatableObject = 27;
    public const int DynamicEnvironment = 28;
    public const int GrantBeaconPointsToTeamGlobalEvent = 29;
    public const int ResetBeaconsGlobalEvent = 30;
    /// <summary>
    /// MetaId through MetaSourceLink form one contiguous block, 31 to 35. Inserting a component
    /// ahead of them shifts all of these numbers and the matching array positions with them.
    /// </summary>
    public const int MetaId = 31;
    public const int MetaParentId = 32;
    public const int MetaPartOf = 33;
    public const int MetaRoot = 34;
    public const int MetaSourceLink = 35;
    public const int Direction = 36;
    public const int Position = 37;
    public const int AutoReplicationApplied = 38;
    public const int Replication = 39;
    public const int ReplicationId = 40;
    public const int ReplicationManager = 41;
    public const int SpawnPoint = 42;
    public const int Team = 43;
    public const int DamageZoneDescription = 44;
    public const int DamageZoneGenerator = 45;
    public const int DamageZoneGroupsMap = 46;
    public const int WeaponMetaDefinitions = 47;
    public const int WeaponMultipleTargets = 48;
    /// <summary>
    /// WeaponPredefinedMeta takes the last slot, 49, which is one less than TotalComponents.
    /// </summary>
    public const int WeaponPredefinedMeta = 49;

    /// <summary>
    /// Must equal the number of constants and the length of both arrays, 50 here. The context
    /// allocates this many slots per entity, so an index at or above it has no slot. Adding a
    /// component means raising this count and appending to both arrays at the same position.
    /// </summary>
    public const int TotalComponents = 50;

    /// <summary>
    /// Parallel to the constants: componentNames[i] is the name of component i, so
    /// componentNames[37] is "Position". MetaContext passes this array to ContextInfo, and matchers
    /// can use it to print names instead of bare indices.
    /// </summary>
    public static readonly string[] componentNames = {
        "Character",
        "CharacterSlotNumber",
        "Ability",
        "ActivateByAbility",
        "ClientOnlyAbility",
        "HermitDotCharacterSettings",
        "HermitDotGlobalSettings",
        "HermitDotWeaponSettings",
        "SpawnDelayRequired",
        "SwarmAbility",
        "TransportModeAbility",
        "UltraShieldAbility",
        "AgroDescription",
        "Beacon",
        "BeaconDescription",
        "BigTurretBoss",
        "BossActivation",
        "BossActivationDescription",
        "BossActivationSettings",
        "BossDeathSequenceSettings",
        "BossHealthHudSettings",
        "Name",
        "ContestZoneSettings",
        "MultipleCooldownDescription",
        "SimpleCooldownDescription",
        "ToggleCooldownDescription",
        "DeathZone",
        "AnimatableObject",
        "DynamicEnvironment",
        "GrantBeaconPointsToTeamGlobalEvent",
        "ResetBeaconsGlobalEvent",
        "MetaId",
        "MetaParentId",
        "MetaPartOf",
        "MetaRoot",
        "MetaSourceLink",
        "Direction",
        "Position",
        "AutoReplicationApplied",
        "Replication",
        "ReplicationId",
        "ReplicationManager",
        "SpawnPoint",
        "Team",
        "DamageZoneDescription",
        "DamageZoneGenerator",
        "DamageZoneGroupsMap",
        "WeaponMetaDefinitions",
        "WeaponMultipleTargets",
        "WeaponPredefinedMeta"
    };

    /// <summary>
    /// Parallel to componentNames: componentTypes[i] is the class held in slot i, so
    /// componentTypes[39] is typeof(ReplicationComponent). Each entry describes the slot at its own
    /// position, so the order must match the constants exactly.
    /// </summary>
    public static readonly Type[] componentTypes = {
        typeof(CharacterComponent),
        typeof(CharacterSlotNumberComponent),
        typeof(AbilityComponent),
        typeof(ActivateByAbilityComponent),
        typeof(ClientOnlyAbilityComponent),
        typeof(HermitDotCharacterSettings),
        typeof(HermitDotGlobalSettings),
        typeof(HermitDotWeaponSettings),
        typeof(SpawnDelayRequiredComponent),
        typeof(SwarmAbilityComponent),
        typeof(TransportModeAbilityComponent),
        typeof(UltraShieldAbilityComponent),
        typeof(AgroDescriptionComponent),
        typeof(BeaconComponent),
        typeof(BeaconDescriptionComponent),
        typeof(BigTurretBossComponent),
        typeof(BossActivationComponent),
        typeof(BossActivationDescriptionComponent),
        typeof(BossActivationSettingsComponent),
        typeof(BossDeathSequenceSettingsComponent),
        typeof(BossHealthHudSettingsComponent),
        typeof(NameComponent),
        typeof(ContestZoneSettingsComponent),
        typeof(MultipleCooldownDescriptionComponent),
        typeof(SimpleCooldownDescriptionComponent),
        typeof(ToggleCooldownDescriptionComponent),
        typeof(DeathZoneComponent),
        typeof(AnimatableObjectComponent),
        typeof(DynamicEnvironmentComponent),
        typeof(GrantBeaconPointsToTeamGlobalEventComponent),
        typeof(ResetBeaconsGlobalEventComponent),
        typeof(MetaIdComponent),
        typeof(MetaParentIdComponent),
        typeof(MetaPartOfComponent),
        typeof(MetaRootComponent),
        typeof(MetaSourceLinkComponent),
        typeof(DirectionComponent),
        typeof(PositionComponent),
        typeof(AutoReplicationAppliedComponent),
        typeof(ReplicationComponent),
        typeof(ReplicationIdComponent),
        typeof(ReplicationManagerComponent),
        typeof(SpawnPointComponent),
        typeof(TeamComponent),
        typeof(DamageZoneDescriptionComponent),
        typeof(DamageZoneGeneratorComponent),
        typeof(DamageZoneGroupsMapComponent),
        typeof(WeaponMetaDefinitionsComponent),
        typeof(WeaponMultipleTargetsComponent),
        typeof(WeaponPredefinedMetaComponent)
    };
}
