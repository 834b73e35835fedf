/// <summary>
/// Gives every entity component known to the server a fixed integer index from 0 to 230. Two
/// parallel arrays hold the entry for each index: componentNames has its readable name and
/// componentTypes has its CLR type. A caller holding an index such as Health (6) reads
/// componentNames[6] to get "Health" and componentTypes[6] to get HealthComponent. TotalComponents
/// (231) equals the length of both arrays, so it can size storage keyed by these indices. All three
/// parts must stay in the same order, because the index is the only link between a name, a type and
/// its constant.
/// </summary>
public static class ServerComponentsLookup {
    /// <summary>
    /// The indices start at zero and run without gaps up to 230, so each constant can be used
    /// directly as a subscript into componentNames and componentTypes. Actor = 0 matches "Actor"
    /// and ActorComponent in the first slot of both arrays.
    /// </summary>
    public const int Actor = 0;

    /// <summary>
    /// These are const fields, so their values are copied into any assembly compiled against them
    /// at build time. If a constant here is renumbered, callers built earlier keep using the old
    /// index until they are rebuilt.
    /// </summary>
    public const int BotCharacterSpawner = 1;

    public const int Bot = 2;

    /// <summary>
    /// Character = 3 sits between Bot (2) and CharacterSlotNumber (4). Inserting a component
    /// anywhere shifts every later constant up by one. The same insertion must then be made at the
    /// same position in both arrays, or names and types fall out of line with their indices.
    /// </summary>
    public const int Character = 3;

    public const int CharacterSlotNumber = 4;

    public const int EntityIdentity = 5;

    /// <summary>
    /// Worked example: Health = 6, so componentNames[6] is "Health" and componentTypes[6] is
    /// HealthComponent. MaxHealth is a separate component at index 11, not next to it.
    /// </summary>
    public const int Health = 6;

    public const int HealthKind = 7;

    public const int Immortal = 8;

    /// <summary>
    /// Indices 0 through 14, this one included, take their types from the plain Components
    /// namespace. The string name is the type name with its "Component" suffix dropped, as with
    /// InputComponent and "Input".
    /// </summary>
    public const int Input = 9;

    public const int LastSpawnedCharacter = 10;

    public const int MaxHealth = 11;

    public const int OwnerId = 12;

    public const int Parent = 13;

    public const int PlayerName = 14;

    /// <summary>
    /// LastKnownServerState = 15 opens the run 15–19, whose types come from the Components.Server
    /// sub-namespace. The name strings do not show that nesting. For example,
    /// SrvClientPeerComponent at 16 appears only as "SrvClientPeer".
    /// </summary>
    public const int LastKnownServerState = 15;

    public const int SrvClientPeer = 16;

    public const int SrvLastReceivedMessageTime = 17;

    public const int SrvOverwriteDamage = 18;

    public const int SrvPlayerIdentity = 19;

    /// <summary>
    /// SpawnedCharacter = 20 goes back to the plain Components namespace after the server-only run,
    /// and that block continues through ViewDirection = 23.
    /// </summary>
    public const int SpawnedCharacter = 20;

    /// <summary>
    /// Time = 21 is TimeComponent from the Components namespace. It is not the same as the
    /// Features.Time types GameTime, LifeTime, Ticks and TickTime at 204–207.
    /// </summary>
    public const int Time = 21;

    /// <summary>
    /// UseHealthRegenerationActivateBorder = 22 is its own component in the Components namespace.
    /// It is distinct from HealthRegenerationActivateBorder = 151, which comes from
    /// Features.HealthRegeneration.
    /// </summary>
    public const int UseHealthRegenerationActivateBorder = 22;

    public const int ViewDirection = 23;

    /// <summary>
    /// Ability = 24 starts the largest block, 24–70. Every type in it comes from Features.Abilities
    /// or one of its sub-namespaces, such as DropItem, HermitDot, Swarm and Shield.
    /// </summary>
    public const int Ability = 24;

    public const int ActivateByAbility = 25;

    public const int AnnihilationPerkDescription = 26;

    public const int ClientOnlyAbility = 27;

    public const int DropItemAbilityActivationParameters = 28;

    /// <summary>
    /// DropItem = 29 is DropItemComponent from Abilities.DropItem. Its activation parameters sit
    /// just before it at 28, and the turret and wall-shield entries follow at 30–34.
    /// </summary>
    public const int DropItem = 29;

    public const int DropItemTurretAbilityActivationParameters = 30;

    public const int DropItemTurretAbilitySettings = 31;

    /// <summary>
    /// Turret = 32 and TurretSpawner = 33 come from DropItem.DropItemTurret, two levels below
    /// Abilities. Only componentTypes records that nesting, because the name strings drop it.
    /// </summary>
    public const int Turret = 32;

    public const int TurretSpawner = 33;

    public const int DropItemWallShieldAbilitySettings = 34;

    public const int ItemSpawner = 35;

    public const int HankAbility = 36;

    public const int HealthRegenerationPassiveAbility = 37;

    /// <summary>
    /// HermitDotAccumulator = 38 begins six HermitDot entries, 38–43. Their types have no
    /// "Component" suffix, so each string name here matches the type name exactly.
    /// </summary>
    public const int HermitDotAccumulator = 38;

    public const int HermitDotCharacterSettings = 39;

    public const int HermitDotDelayedInstantDamage = 40;

    public const int HermitDotEffect = 41;

    public const int HermitDotGlobalSettings = 42;

    public const int HermitDotWeaponSettings = 43;

    public const int InvisibilityAbility = 44;

    public const int LeaperAbility = 45;

    public const int MobilityPerkDescription = 46;

    public const int PassiveShieldActivationSettings = 47;

    /// <summary>
    /// PassiveShield = 48 is PassiveShieldComponent. Its activation settings are at 47 and its
    /// state is at 49, all from the Abilities.PassiveShield namespace.
    /// </summary>
    public const int PassiveShield = 48;

    public const int PassiveShieldState = 49;

    public const int PuskarAbility = 50;

    public const int RelatedToAbility = 51;

    public const int RepairPerkBoost = 52;

    public const int RepairPerkDescription = 53;

    /// <summary>
    /// SelfEnergyShield = 54 starts three entries, 54–56, from Abilities.SelfEnergyShield.
    /// SelfEnergyShieldRef at 56 is a separate component with its own index, not an alias of 54.
    /// </summary>
    public const int SelfEnergyShield = 54;

    public const int SelfEnergyShieldFactionPerkTriggerDescription = 55;

    public const int SelfEnergyShieldRef = 56;

    public const int ShieldAbilitySettings = 57;

    /// <summary>
    /// Shield = 58 is ShieldComponent from Abilities.Shield, and its ShieldAbilitySettings sits
    /// just before it at 57.
    /// </summary>
    public const int Shield = 58;

    public const int SubAbility = 59;

    public const int SupportPerkDescription = 60;

    /// <summary>
    /// SpawnDelayRequired = 61 and SpawnRequest = 62 have no Swarm prefix in their names, yet their
    /// types come from Abilities.Swarm, as do 63–68.
    /// </summary>
    public const int SpawnDelayRequired = 61;

    public const int SpawnRequest = 62;

    public const int SwarmAbilityBlocked = 63;

    public const int SwarmAbility = 64;

    public const int SwarmAbilityReference = 65;

    public const int SwarmServerState = 66;

    public const int SwarmShootDelay = 67;

    public const int SwarmWeapon = 68;

    public const int TransportModeAbility = 69;

    public const int UltraShieldAbility = 70;

    /// <summary>
    /// ActivatedInThisFrame = 71 opens the Features.Activation block, 71–83, right after the last
    /// ability entry, UltraShieldAbility = 70.
    /// </summary>
    public const int ActivatedInThisFrame = 71;

    public const int Activation = 72;

    public const int ActivationRequest = 73;

    public const int ActivationRequestsHistory = 74;

    public const int ActivationRestriction = 75;

    public const int Active = 76;

    public const int AutoDeactivate = 77;

    public const int DeactivatedInThisFrame = 78;

    public const int DeactivationInternalRequest = 79;

    /// <summary>
    /// DisableResetCooldownOnDeactivation = 80, LastDeactivationReason = 82 and ManualCooldown = 83
    /// point to types with no "Component" suffix, so for these the name equals the type name.
    /// </summary>
    public const int DisableResetCooldownOnDeactivation = 80;

    public const int LastActiveState = 81;

    public const int LastDeactivationReason = 82;

    public const int ManualCooldown = 83;

    /// <summary>
    /// Agro = 84 begins the Features.Agro entries, 84–87. The Features.Ai entries follow at 88–91,
    /// where AiNetworkSync = 91 comes from the deeper Ai.Network namespace.
    /// </summary>
    public const int Agro = 84;

    public const int AgroDescription = 85;

    public const int AgroSelf = 86;

    public const int AgroWindow = 87;

    public const int AiAssignBehaviour = 88;

    public const int AiBrain = 89;

    public const int AiPreventAutoSpawnOnServer = 90;

    public const int AiNetworkSync = 91;

    /// <summary>
    /// AimMultipleTargets = 92 through AimTarget = 94 come from Features.Aiming, and
    /// AnimatorStateViewController = 95 comes from Features.Animation.
    /// </summary>
    public const int AimMultipleTargets = 92;

    public const int AimPoint = 93;

    public const int AimTarget = 94;

    public const int AnimatorStateViewController = 95;

    /// <summary>
    /// Beacon = 96 opens Features.Beacons, 96–98. Invader = 98 belongs to that namespace too, even
    /// though its name has no beacon prefix.
    /// </summary>
    public const int Beacon = 96;

    public const int BeaconState = 97;

    public const int Invader = 98;

    /// <summary>
    /// BigTurretBoss = 99 starts the Bosses.BigTurretBoss entries, 99–105. BossTargetingEnabled =
    /// 104 and TargetedByBoss = 105 come from the nested BossTargeting namespace.
    /// </summary>
    public const int BigTurretBoss = 99;

    public const int BigTurretBossState = 100;

    public const int BossActive = 101;

    public const int BossDamageRewardState = 102;

    public const int BossDeathStateServer = 103;

    public const int BossTargetingEnabled = 104;

    public const int TargetedByBoss = 105;

    /// <summary>
    /// CharacterDropTeamSlotNumber = 106, CheatsAllowed = 107 and Name = 108 each come from a
    /// different namespace: Features.Character, Features.Cheats and Features.Common.
    /// </summary>
    public const int CharacterDropTeamSlotNumber = 106;

    public const int CheatsAllowed = 107;

    public const int Name = 108;

    /// <summary>
    /// BlockedMapArea = 109 through ContestZoneState = 111 come from Features.ContestZone.
    /// </summary>
    public const int BlockedMapArea = 109;

    public const int ContestZoneScore = 110;

    public const int ContestZoneState = 111;

    /// <summary>
    /// CooldownDescription = 112 opens Features.Cooldowns, 112–119. In the names, each kind of
    /// cooldown is followed by a matching description entry, for example SimpleCooldown = 115 and
    /// SimpleCooldownDescription = 116.
    /// </summary>
    public const int CooldownDescription = 112;

    public const int MultipleCooldown = 113;

    public const int MultipleCooldownDescription = 114;

    public const int SimpleCooldown = 115;

    public const int SimpleCooldownDescription = 116;

    public const int ToggleCooldown = 117;

    public const int ToggleCooldownDescription = 118;

    public const int ToggleCooldownState = 119;

    /// <summary>
    /// CanBeAttackedByAlly = 120 opens Features.Damage, 120–131. Its Dots sub-namespace covers
    /// 123–127, and UniqueSourceDotEffect = 127 sits one level deeper still.
    /// </summary>
    public const int CanBeAttackedByAlly = 120;

    public const int DamageAbsorber = 121;

    public const int DamageFactorOf = 122;

    public const int DotEffectActivator = 123;

    public const int DotEffect = 124;

    public const int DotEffectOnDamageTrigger = 125;

    public const int DotEffectSettings = 126;

    public const int UniqueSourceDotEffect = 127;

    public const int HitsAccumulator = 128;

    public const int Invulnerable = 129;

    /// <summary>
    /// ShooterBeholderLastSeenFrame = 130 points to a type with no "Component" suffix, unlike
    /// ShootFrame = 131 next to it.
    /// </summary>
    public const int ShooterBeholderLastSeenFrame = 130;

    public const int ShootFrame = 131;

    /// <summary>
    /// ActiveDeathZone = 132 comes from Features.DeathZone. The Features.DropTeam entries follow at
    /// 133–136.
    /// </summary>
    public const int ActiveDeathZone = 132;

    public const int DropTeam = 133;

    public const int DropTeamMember = 134;

    public const int DropTeamSlotBlocked = 135;

    public const int DropTeamSlot = 136;

    public const int EffectState = 137;

    /// <summary>
    /// AnimatableObject = 138 through DynamicEnvironmentObjectTime = 141 come from
    /// Features.Environment, after EffectState = 137.
    /// </summary>
    public const int AnimatableObject = 138;

    public const int DynamicEnvironment = 139;

    public const int DynamicEnvironmentLink = 140;

    public const int DynamicEnvironmentObjectTime = 141;

    /// <summary>
    /// FfaGameFinished = 142 comes from Game.FreeForAll. It opens a run of Game types that goes on
    /// to TeamsGameFinish = 148.
    /// </summary>
    public const int FfaGameFinished = 142;

    public const int Game = 143;

    public const int GameState = 144;

    /// <summary>
    /// SystemTime = 145 takes its type from Features.Main, while its neighbours at 142–144 and
    /// 146–148 are Game types. Moving it to sit with other entries would shift indices in all three
    /// places together.
    /// </summary>
    public const int SystemTime = 145;

    public const int BeaconRushGameState = 146;

    public const int TdmGameState = 147;

    public const int TeamsGameFinish = 148;

    /// <summary>
    /// GrantBeaconPointsToTeamGlobalEvent = 149 and ResetBeaconsGlobalEvent = 150 each come from
    /// their own sub-namespace under Features.GlobalEvents.
    /// </summary>
    public const int GrantBeaconPointsToTeamGlobalEvent = 149;

    public const int ResetBeaconsGlobalEvent = 150;

    /// <summary>
    /// HealthRegenerationActivateBorder = 151 opens Features.HealthRegeneration, 151–158.
    /// </summary>
    public const int HealthRegenerationActivateBorder = 151;

    public const int HealthRegenerationActive = 152;

    public const int HealthRegeneration = 153;

    public const int HealthRegenerationReachedLevel = 154;

    public const int HealthRegenerationRestriction = 155;

    public const int HealthRegenerationSegments = 156;

    public const int HealthRegenerationStartBorder = 157;

    public const int HealthRegenerationTarget = 158;

    /// <summary>
    /// HitVfxFromServer = 159 comes from Features.Hits, and ClientRemoteTime = 160 comes from
    /// Features.Interpolation.
    /// </summary>
    public const int HitVfxFromServer = 159;

    public const int ClientRemoteTime = 160;

    /// <summary>
    /// Dead = 161, Destroy = 162 and LastAcceptedDamage = 163 come from Features.Lifecycle.
    /// </summary>
    public const int Dead = 161;

    public const int Destroy = 162;

    public const int LastAcceptedDamage = 163;

    /// <summary>
    /// MetaPartOf = 164 through MetaSourceLink = 166 come from Features.Meta. MetaRef = 165 is one
    /// of the types without a "Component" suffix.
    /// </summary>
    public const int MetaPartOf = 164;

    public const int MetaRef = 165;

    public const int MetaSourceLink = 166;

    /// <summary>
    /// ConnectionsCount = 167 and Online = 168 come from Features.Network.
    /// </summary>
    public const int ConnectionsCount = 167;

    public const int Online = 168;

    /// <summary>
    /// BodyRotation = 169 opens Features.Physics, 169–176. PhysicsUnderExternalForces = 173 has no
    /// "Component" suffix on its type.
    /// </summary>
    public const int BodyRotation = 169;

    public const int Direction = 170;

    public const int PhysicsMoveBehaviour = 171;

    public const int PhysicsMoveSpeedFactor = 172;

    public const int PhysicsUnderExternalForces = 173;

    /// <summary>
    /// Worked example: Position = 174, so componentNames[174] is "Position" and componentTypes[174]
    /// is PositionComponent from Features.Physics.
    /// </summary>
    public const int Position = 174;

    public const int TowerRotation = 175;

    public const int Velocity = 176;

    /// <summary>
    /// ProcessAfter = 177 through ProcessDelay = 182 come from Features.Processes.
    /// </summary>
    public const int ProcessAfter = 177;

    public const int ProcessAfterDelay = 178;

    public const int ProcessBefore = 179;

    public const int ProcessBeforeDelay = 180;

    public const int Process = 181;

    public const int ProcessDelay = 182;

    /// <summary>
    /// AutoReplicationApplied = 183 through ReplicationManager = 187 come from
    /// Features.Replication, and SpawnPoint = 188 comes from Features.SpawnPoints.
    /// </summary>
    public const int AutoReplicationApplied = 183;

    public const int Replication = 184;

    public const int ReplicationFps = 185;

    public const int ReplicationId = 186;

    public const int ReplicationManager = 187;

    public const int SpawnPoint = 188;

    /// <summary>
    /// AbilityActivationStatistic = 189 opens Features.Statistics, which runs through
    /// TotalTakenDamageStatistic = 202. Deaths = 196, Kills = 198 and MechCount = 199 are also in
    /// this block.
    /// </summary>
    public const int AbilityActivationStatistic = 189;

    public const int AbilityTimeStatistics = 190;

    public const int AssistsStatistic = 191;

    public const int BeaconCapturedStatistic = 192;

    public const int BeaconDefendedStatistic = 193;

    public const int BeaconNeutralizedStatistic = 194;

    public const int DamageStatistic = 195;

    public const int Deaths = 196;

    public const int HealthRegenStatistic = 197;

    public const int Kills = 198;

    public const int MechCount = 199;

    public const int TotalBlockedDamageStatistic = 200;

    public const int TotalDamageStatistic = 201;

    public const int TotalTakenDamageStatistic = 202;

    /// <summary>
    /// Team = 203 comes from Features.Teams.
    /// </summary>
    public const int Team = 203;

    /// <summary>
    /// GameTime = 204 through TickTime = 207 come from Features.Time.
    /// </summary>
    public const int GameTime = 204;

    public const int LifeTime = 205;

    public const int Ticks = 206;

    public const int TickTime = 207;

    /// <summary>
    /// Invisible = 208 and VisibilityTrackAbility = 209 come from Features.Visibility, and the type
    /// at 209 has no "Component" suffix.
    /// </summary>
    public const int Invisible = 208;

    public const int VisibilityTrackAbility = 209;

    /// <summary>
    /// WeaponClip = 210 opens the Features.Weapon block, 210–227. Its ClipBasedWeapon types are at
    /// 210–211 and its DamageZones types are at 212–216.
    /// </summary>
    public const int WeaponClip = 210;

    public const int WeaponClipReloading = 211;

    public const int DamageZoneDescription = 212;

    public const int DamageZoneGenerator = 213;

    public const int DamageZoneGroup = 214;

    public const int DamageZoneGroupRef = 215;

    public const int DamageZoneGroupsMap = 216;

    public const int DisabledWeapon = 217;

    public const int ReloadsCount = 218;

    public const int Shoot = 219;

    public const int ShotDelay = 220;

    public const int ShotsCount = 221;

    public const int WeaponBurstSize = 222;

    /// <summary>
    /// Weapon = 223 is WeaponComponent itself. It sits in the middle of the weapon block, not at
    /// its start.
    /// </summary>
    public const int Weapon = 223;

    public const int WeaponMetaDefinitions = 224;

    public const int WeaponMultipleTargets = 225;

    public const int WeaponShootingTimePoints = 226;

    public const int WeaponTimeout = 227;

    /// <summary>
    /// ZoneBeholder = 228 opens the Features.Zones entries, 228–230.
    /// </summary>
    public const int ZoneBeholder = 228;

    public const int ZoneOwners = 229;

    /// <summary>
    /// ZonePopulated = 230 is the highest valid index and matches the last element of both arrays.
    /// </summary>
    public const int ZonePopulated = 230;

    /// <summary>
    /// TotalComponents = 231 is one more than the highest index and equals the number of entries in
    /// each array. A loop over indices runs from 0 to TotalComponents - 1. Using 231 itself as a
    /// subscript into either array throws IndexOutOfRangeException. Whenever a component is added
    /// or removed, this value must change with it.
    /// </summary>
    public const int TotalComponents = 231;

    /// <summary>
    /// Maps an index to a readable name by position, so componentNames[Health] is "Health". The
    /// readonly modifier fixes only the array reference; individual elements can still be
    /// reassigned at run time. Each string matches its constant's identifier, so a constant can be
    /// turned back into its name without reflection.
    /// </summary>
    public static readonly string[] componentNames = {
        "Actor",
        "BotCharacterSpawner",
        "Bot",
        "Character",
        "CharacterSlotNumber",
        "EntityIdentity",
        "Health",
        "HealthKind",
        "Immortal",
        "Input",
        "LastSpawnedCharacter",
        "MaxHealth",
        "OwnerId",
        "Parent",
        "PlayerName",
        "LastKnownServerState",
        "SrvClientPeer",
        "SrvLastReceivedMessageTime",
        "SrvOverwriteDamage",
        "SrvPlayerIdentity",
        "SpawnedCharacter",
        "Time",
        "UseHealthRegenerationActivateBorder",
        "ViewDirection",
        "Ability",
        "ActivateByAbility",
        "AnnihilationPerkDescription",
        "ClientOnlyAbility",
        "DropItemAbilityActivationParameters",
        "DropItem",
        "DropItemTurretAbilityActivationParameters",
        "DropItemTurretAbilitySettings",
        "Turret",
        "TurretSpawner",
        "DropItemWallShieldAbilitySettings",
        "ItemSpawner",
        "HankAbility",
        "HealthRegenerationPassiveAbility",
        "HermitDotAccumulator",
        "HermitDotCharacterSettings",
        "HermitDotDelayedInstantDamage",
        "HermitDotEffect",
        "HermitDotGlobalSettings",
        "HermitDotWeaponSettings",
        "InvisibilityAbility",
        "LeaperAbility",
        "MobilityPerkDescription",
        "PassiveShieldActivationSettings",
        "PassiveShield",
        "PassiveShieldState",
        "PuskarAbility",
        "RelatedToAbility",
        "RepairPerkBoost",
        "RepairPerkDescription",
        "SelfEnergyShield",
        "SelfEnergyShieldFactionPerkTriggerDescription",
        "SelfEnergyShieldRef",
        "ShieldAbilitySettings",
        "Shield",
        "SubAbility",
        "SupportPerkDescription",
        "SpawnDelayRequired",
        "SpawnRequest",
        "SwarmAbilityBlocked",
        "SwarmAbility",
        "SwarmAbilityReference",
        "SwarmServerState",
        "SwarmShootDelay",
        "SwarmWeapon",
        "TransportModeAbility",
        "UltraShieldAbility",
        "ActivatedInThisFrame",
        "Activation",
        "ActivationRequest",
        "ActivationRequestsHistory",
        "ActivationRestriction",
        "Active",
        "AutoDeactivate",
        "DeactivatedInThisFrame",
        "DeactivationInternalRequest",
        "DisableResetCooldownOnDeactivation",
        "LastActiveState",
        "LastDeactivationReason",
        "ManualCooldown",
        "Agro",
        "AgroDescription",
        "AgroSelf",
        "AgroWindow",
        "AiAssignBehaviour",
        "AiBrain",
        "AiPreventAutoSpawnOnServer",
        "AiNetworkSync",
        "AimMultipleTargets",
        "AimPoint",
        "AimTarget",
        "AnimatorStateViewController",
        "Beacon",
        "BeaconState",
        "Invader",
        "BigTurretBoss",
        "BigTurretBossState",
        "BossActive",
        "BossDamageRewardState",
        "BossDeathStateServer",
        "BossTargetingEnabled",
        "TargetedByBoss",
        "CharacterDropTeamSlotNumber",
        "CheatsAllowed",
        "Name",
        "BlockedMapArea",
        "ContestZoneScore",
        "ContestZoneState",
        "CooldownDescription",
        "MultipleCooldown",
        "MultipleCooldownDescription",
        "SimpleCooldown",
        "SimpleCooldownDescription",
        "ToggleCooldown",
        "ToggleCooldownDescription",
        "ToggleCooldownState",
        "CanBeAttackedByAlly",
        "DamageAbsorber",
        "DamageFactorOf",
        "DotEffectActivator",
        "DotEffect",
        "DotEffectOnDamageTrigger",
        "DotEffectSettings",
        "UniqueSourceDotEffect",
        "HitsAccumulator",
        "Invulnerable",
        "ShooterBeholderLastSeenFrame",
        "ShootFrame",
        "ActiveDeathZone",
        "DropTeam",
        "DropTeamMember",
        "DropTeamSlotBlocked",
        "DropTeamSlot",
        "EffectState",
        "AnimatableObject",
        "DynamicEnvironment",
        "DynamicEnvironmentLink",
        "DynamicEnvironmentObjectTime",
        "FfaGameFinished",
        "Game",
        "GameState",
        "SystemTime",
        "BeaconRushGameState",
        "TdmGameState",
        "TeamsGameFinish",
        "GrantBeaconPointsToTeamGlobalEvent",
        "ResetBeaconsGlobalEvent",
        "HealthRegenerationActivateBorder",
        "HealthRegenerationActive",
        "HealthRegeneration",
        "HealthRegenerationReachedLevel",
        "HealthRegenerationRestriction",
        "HealthRegenerationSegments",
        "HealthRegenerationStartBorder",
        "HealthRegenerationTarget",
        "HitVfxFromServer",
        "ClientRemoteTime",
        "Dead",
        "Destroy",
        "LastAcceptedDamage",
        "MetaPartOf",
        "MetaRef",
        "MetaSourceLink",
        "ConnectionsCount",
        "Online",
        "BodyRotation",
        "Direction",
        "PhysicsMoveBehaviour",
        "PhysicsMoveSpeedFactor",
        "PhysicsUnderExternalForces",
        "Position",
        "TowerRotation",
        "Velocity",
        "ProcessAfter",
        "ProcessAfterDelay",
        "ProcessBefore",
        "ProcessBeforeDelay",
        "Process",
        "ProcessDelay",
        "AutoReplicationApplied",
        "Replication",
        "ReplicationFps",
        "ReplicationId",
        "ReplicationManager",
        "SpawnPoint",
        "AbilityActivationStatistic",
        "AbilityTimeStatistics",
        "AssistsStatistic",
        "BeaconCapturedStatistic",
        "BeaconDefendedStatistic",
        "BeaconNeutralizedStatistic",
        "DamageStatistic",
        "Deaths",
        "HealthRegenStatistic",
        "Kills",
        "MechCount",
        "TotalBlockedDamageStatistic",
        "TotalDamageStatistic",
        "TotalTakenDamageStatistic",
        "Team",
        "GameTime",
        "LifeTime",
        "Ticks",
        "TickTime",
        "Invisible",
        "VisibilityTrackAbility",
        "WeaponClip",
        "WeaponClipReloading",
        "DamageZoneDescription",
        "DamageZoneGenerator",
        "DamageZoneGroup",
        "DamageZoneGroupRef",
        "DamageZoneGroupsMap",
        "DisabledWeapon",
        "ReloadsCount",
        "Shoot",
        "ShotDelay",
        "ShotsCount",
        "WeaponBurstSize",
        "Weapon",
        "WeaponMetaDefinitions",
        "WeaponMultipleTargets",
        "WeaponShootingTimePoints",
        "WeaponTimeout",
        "ZoneBeholder",
        "ZoneOwners",
        "ZonePopulated"
    };

    /// <summary>
    /// Maps an index to the component's CLR type by position, in the same order as the constants
    /// and componentNames, so componentTypes[Position] is PositionComponent. Not every type ends in
    /// "Component": 38–43, 80, 82, 83, 130, 165, 173 and 209 do not. So a name cannot always be
    /// rebuilt by adding a suffix, and this array must be kept by hand alongside componentNames.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotCharacterSpawnerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthKindComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ImmortalComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastSpawnedCharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PlayerNameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.LastKnownServerStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvClientPeerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvLastReceivedMessageTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvOverwriteDamageComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.SrvPlayerIdentityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.SpawnedCharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.UseHealthRegenerationActivateBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ViewDirectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk.AnnihilationPerkDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ClientOnlyAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotAccumulator),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotCharacterSettings),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotDelayedInstantDamage),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotEffect),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotGlobalSettings),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot.HermitDotWeaponSettings),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.MobilityPerk.MobilityPerkDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkBoostComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk.RepairPerkDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldFactionPerkTriggerDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldRefComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield.ShieldAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield.ShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SupportPerk.SupportPerkDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnDelayRequiredComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SpawnRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityBlockedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityReferenceComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmServerStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmShootDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmWeaponComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRestrictionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActiveComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.AutoDeactivateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivationInternalRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DisableResetCooldownOnDeactivation),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.LastActiveStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.LastDeactivationReason),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ManualCooldown),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroSelfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro.AgroWindowComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAssignBehaviourComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiPreventAutoSpawnOnServerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.InvaderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActiveComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.BossTargetingEnabledComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character.CharacterDropTeamSlotNumberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats.CheatsAllowedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common.NameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.CanBeAttackedByAllyComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageFactorOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectActivatorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.UniqueSourceDotEffect.UniqueSourceDotEffectComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.InvulnerableComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShooterBeholderLastSeenFrame),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone.ActiveDeathZoneComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotBlockedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll.FfaGameFinishedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch.TdmGameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamsGameFinishComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent.GrantBeaconPointsToTeamGlobalEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent.ResetBeaconsGlobalEventComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActiveComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationReachedLevelComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationRestrictionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationSegmentsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxFromServerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientRemoteTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.LastAcceptedDamageComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaRef),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.ConnectionsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network.OnlineComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsUnderExternalForces),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.AutoReplicationAppliedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationFpsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints.SpawnPointComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AbilityActivationStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AbilityTimeStatisticsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.AssistsStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconCapturedStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DamageStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DeathsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.HealthRegenStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.KillsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.MechCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.TotalBlockedDamageStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.TotalDamageStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.TotalTakenDamageStatisticComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.GameTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.LifeTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.InvisibleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityTrackAbility),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipReloadingComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DisabledWeaponComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShootComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShotDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShotsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneOwnersComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZonePopulatedComponent)
    };
}
