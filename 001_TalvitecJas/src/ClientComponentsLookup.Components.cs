/// <summary>
/// Assigns each client-side component type a fixed integer index and keeps three lists that share
/// those indices: the named int constants, the componentNames strings and the componentTypes Type
/// objects. Given a constant such as Health = 13, componentNames[13] is "Health" and
/// componentTypes[13] is the HealthComponent type, so an index can be turned into a readable name
/// or a Type without a dictionary. TotalComponents (333) is one past the last index and equals the
/// length of both arrays. The three lists are linked only by their order. Adding, removing or
/// moving a component means editing the constant, the name and the type at the same position and
/// then adjusting TotalComponents.
/// </summary>
public static class ClientComponentsLookup {
    /// <summary>
    /// Index 0 belongs to a real component. Zero therefore cannot mean "no component" for any value
    /// taken from this table. ResourceHolder is first because its type is the only one under
    /// Talvitec.Jas.Client, and "Client" sorts before "Shared".
    /// </summary>
    public const int ResourceHolder = 0;
    /// <summary>
    /// Index 1 is the first entry under Talvitec.Jas.Shared. Its type sits directly in that
    /// namespace, so it comes before everything under Shared.CoreGameplay: comparing full type
    /// names, "Shared.AnalyticsClientComponent" falls ahead of "Shared.CoreGameplay".
    /// </summary>
    public const int AnalyticsClient = 1;
    /// <summary>
    /// Indices 2 through 36 hold types from Shared.CoreGameplay.Ecs.Components. Within that run,
    /// the Client sub-namespace appears at 8 and 9 and the Server sub-namespace at 30, each placed
    /// where its full type name falls among its neighbours.
    /// </summary>
    public const int Actor = 2;
    public const int Asset = 3;
    public const int AttachCamera = 4;
    public const int Bot = 5;
    /// <summary>
    /// Character (6) and CharacterSlotNumber (7) come before the Components.Client entries at 8 and
    /// 9 because, ignoring letter case, "Components.Cha" sorts before "Components.Cli".
    /// </summary>
    public const int Character = 6;
    public const int CharacterSlotNumber = 7;
    /// <summary>
    /// The type here has no Component suffix, so its name string is the whole simple type name.
    /// Where a type does end in Component, the string drops that suffix: SentSpawnRequestComponent
    /// at index 9 gives "SentSpawnRequest".
    /// </summary>
    public const int DisableRemoveViewWithParent = 8;
    public const int SentSpawnRequest = 9;
    /// <summary>
    /// Disable is not next to DisableRemoveViewWithParent even though the two names share a prefix.
    /// The order compares full type names, and Components.Client.DisableRemoveViewWithParent sorts
    /// before Components.DisableComponent because "Client" precedes "DisableComponent".
    /// </summary>
    public const int Disable = 10;
    public const int EntityIdentity = 11;
    public const int Faction = 12;
    /// <summary>
    /// Health (13) and MaxHealth (22) are separate components with separate indices. Code that
    /// needs both values looks up each index on its own, and removing one entry does not remove the
    /// other.
    /// </summary>
    public const int Health = 13;
    public const int HudCommonHpBar = 14;
    public const int HudHpWithShieldBar = 15;
    public const int HudShieldHpBar = 16;
    /// <summary>
    /// Input names only Components.InputComponent. The four Features.Input types sit far away at
    /// 188 to 191, so searching for input-related components by index range or by name prefix alone
    /// finds only one of the two groups.
    /// </summary>
    public const int Input = 17;
    public const int LastPosition = 18;
    public const int LastSpawnedCharacter = 19;
    public const int LocalPlayer = 20;
    public const int MaterialFloat = 21;
    public const int MaxHealth = 22;
    public const int NearTheGround = 23;
    public const int NetworkStatus = 24;
    /// <summary>
    /// OwnerId (25) and Parent (26) are plain Components entries. Parent here is ParentComponent,
    /// while DisableRemoveViewWithParent at 8 is a different type in the Client sub-namespace.
    /// </summary>
    public const int OwnerId = 25;
    public const int Parent = 26;
    public const int PhysicalDamageAcceptor = 27;
    public const int ProjectilesCount = 28;
    public const int RemoteFrame = 29;
    /// <summary>
    /// The type lives in Components.Server but sits between RemoteFrame (29) and SpawnBotRequest
    /// (31). That is where "Server.LastKnownServerStateComponent" falls among the other Components
    /// type names, so the constant name alone does not reveal its namespace.
    /// </summary>
    public const int LastKnownServerState = 30;
    public const int SpawnBotRequest = 31;
    public const int SpawnedCharacter = 32;
    /// <summary>
    /// Time is Components.TimeComponent. SystemTime at 177 and the Features.Time types at 265 to
    /// 268 (LifeTime, Ticks, TickTime, TransferredTime) are distinct components with indices of
    /// their own.
    /// </summary>
    public const int Time = 33;
    public const int UseHealthRegenerationActivateBorder = 34;
    /// <summary>
    /// View (35) and ViewDirection (36) close the Components run. ViewControllerLoadingRequest,
    /// also from Ecs.Components, is not here but at the very end, at 332.
    /// </summary>
    public const int View = 35;
    public const int ViewDirection = 36;
    /// <summary>
    /// Indices 37 to 86 hold types under Features.Abilities and its per-ability sub-namespaces,
    /// making this the longest namespace run in the table at 50 entries. Types placed directly in
    /// Abilities are mixed in with the sub-namespaces wherever their full names sort.
    /// </summary>
    public const int Ability = 37;
    public const int AbilityDescription = 38;
    public const int AbilityStopOnClientCallback = 39;
    public const int AbilityUseOnClientCallback = 40;
    public const int ActivateByAbility = 41;
    /// <summary>
    /// The type lacks a Component suffix, so the string "CharacterAbilityIndex" is the full simple
    /// type name. It is still a regular entry and is reached by index 42 like any other.
    /// </summary>
    public const int CharacterAbilityIndex = 42;
    public const int ClientOnlyAbility = 43;
    /// <summary>
    /// Indices 44 to 52 come from Abilities.DropItem. The DropItemTurret sub-namespace (47 to 50)
    /// and DropItemWallShield (51) are nested inside that run, and ItemSpawner at 52 belongs to
    /// DropItem itself.
    /// </summary>
    public const int DropItemAbilityActivationParameters = 44;
    public const int DropItem = 45;
    public const int DropItemSpawnPosition = 46;
    /// <summary>
    /// DropItemTurretAbilityActivationParameters (47) follows DropItemSpawnPosition (46) because,
    /// ignoring case, "DropItem.DropItemS" sorts before "DropItem.DropItemT".
    /// </summary>
    public const int DropItemTurretAbilityActivationParameters = 47;
    public const int DropItemTurretAbilitySettings = 48;
    /// <summary>
    /// The Turret type lives in Abilities.DropItem.DropItemTurret. Its index, 49, follows that
    /// nesting rather than any separate namespace of its own.
    /// </summary>
    public const int Turret = 49;
    public const int TurretSpawner = 50;
    public const int DropItemWallShieldAbilitySettings = 51;
    public const int ItemSpawner = 52;
    /// <summary>
    /// This is the only entry from Abilities.Guidelines. Features.Guidelines is a different
    /// namespace, and its LeaperGuidelineTarget type is at 179.
    /// </summary>
    public const int AbilityGuideline = 53;
    public const int ClientHankAbilityInitRequest = 54;
    public const int HankAbility = 55;
    public const int HankPreparingState = 56;
    /// <summary>
    /// HealthRegenerationPassiveAbility belongs to an Abilities sub-namespace. It is a different
    /// type from HealthRegeneration at 181 and from the two border components at 180 and 182 under
    /// Features.HealthRegeneration.
    /// </summary>
    public const int HealthRegenerationPassiveAbility = 57;
    public const int ClientInvisibilityAbilityRequest = 58;
    public const int InvisibilityAbility = 59;
    public const int JumpAbilityState = 60;
    /// <summary>
    /// Indices 61 to 66 are the six Abilities.Leaper types. LeaperGuidelineTarget, despite its
    /// name, is not part of this run and sits at 179.
    /// </summary>
    public const int ClientLeaperInitAbilityRequest = 61;
    public const int LeaperAbility = 62;
    public const int LeaperAbilityStopped = 63;
    public const int LeaperAimingState = 64;
    public const int LeaperJumpState = 65;
    public const int LeaperRemoteTrack = 66;
    public const int PassiveShieldActivationSettings = 67;
    public const int PassiveShield = 68;
    public const int ClientPuskarAbilitySpawnRequest = 69;
    public const int PuskarAbility = 70;
    /// <summary>
    /// This type sits directly in Features.Abilities. It lands between the Puskar (69, 70) and
    /// SelfEnergyShield (72, 73) sub-namespaces because ordering is by full name, not by namespace
    /// depth.
    /// </summary>
    public const int RelatedToAbility = 71;
    public const int SelfEnergyShield = 72;
    public const int SelfEnergyShieldRef = 73;
    public const int ShieldAbilitySettings = 74;
    /// <summary>
    /// Shield is Abilities.Shield.ShieldComponent. SelfEnergyShield (72), PassiveShield (68) and
    /// UltraShieldAbility (85) are unrelated entries that only share part of the name.
    /// </summary>
    public const int Shield = 75;
    /// <summary>
    /// SubAbility is another type directly in Features.Abilities. Ignoring case,
    /// "SubAbilityComponent" falls after the Shield sub-namespace and before Swarm, which puts it
    /// at 76.
    /// </summary>
    public const int SubAbility = 76;
    public const int SwarmAbilityBlocked = 77;
    public const int SwarmAbility = 78;
    public const int SwarmClientInitAbilityRequest = 79;
    public const int SwarmClientState = 80;
    public const int SwarmShootDelay = 81;
    public const int ClientTransportModeInitAbilityRequest = 82;
    public const int TransportModeAbility = 83;
    public const int TransportModeAbilityStopped = 84;
    /// <summary>
    /// UltraShieldAbility (85) and UltraShieldClientSpawnRequest (86) are the last Abilities
    /// entries. The next index starts a new namespace.
    /// </summary>
    public const int UltraShieldAbility = 85;
    public const int UltraShieldClientSpawnRequest = 86;
    /// <summary>
    /// Indices 87 to 94 are the Features.Activation types, which follow Features.Abilities because
    /// "Activation" sorts after "Abilities".
    /// </summary>
    public const int ActivatedInThisFrame = 87;
    public const int Activation = 88;
    public const int ActivationConfirms = 89;
    public const int ActivationRequest = 90;
    public const int ActivationRequestsHistory = 91;
    public const int ActivationRequestTimeout = 92;
    public const int Active = 93;
    public const int DeactivatedInThisFrame = 94;
    /// <summary>
    /// Indices 95 to 102 come from Features.Ai. Its Area, Network and Targeting sub-namespaces
    /// appear at 100, 101 and 102, after the types placed directly in Ai.
    /// </summary>
    public const int AiAbilityTarget = 95;
    public const int AiBehaviour = 96;
    public const int AiBrain = 97;
    public const int AiCheckTime = 98;
    public const int AiLookTarget = 99;
    public const int AreaChecker = 100;
    public const int AiNetworkSync = 101;
    /// <summary>
    /// This type is in Ai.Targeting, not in Aiming, and has no Component suffix. Its name string
    /// therefore matches the simple type name exactly.
    /// </summary>
    public const int RestrictOverrideAimPoint = 102;
    /// <summary>
    /// Indices 103 to 114 are Features.Aiming. Within it, AimTargetLocked, ManualTargetLock and
    /// NextTargetRequest are types without a Component suffix.
    /// </summary>
    public const int AimBoundingBox = 103;
    public const int AimCrosshair = 104;
    public const int AimMultipleTargets = 105;
    public const int AimPoint = 106;
    public const int AimPointFocused = 107;
    public const int AimPointProvider = 108;
    public const int AimScreenRect = 109;
    public const int AimTarget = 110;
    /// <summary>
    /// AimTargetComponent (110) sorts before AimTargetLocked (111) because, ignoring case,
    /// "AimTargetC" precedes "AimTargetL". The Locked entry is a separate component, not a flag on
    /// AimTarget.
    /// </summary>
    public const int AimTargetLocked = 111;
    public const int AimToSceneNodeCommand = 112;
    public const int ManualTargetLock = 113;
    public const int NextTargetRequest = 114;
    /// <summary>
    /// AnimatorStateView (115) and AnimatorStateViewController (116) are Features.Animation.
    /// MountPoint (117) is the only Features.Attachments entry, and BeaconClientState (118) the
    /// only Features.Beacons entry.
    /// </summary>
    public const int AnimatorStateView = 115;
    public const int AnimatorStateViewController = 116;
    public const int MountPoint = 117;
    public const int BeaconClientState = 118;
    /// <summary>
    /// Indices 119 to 129 come from Features.Bosses. The BigTurretBoss namespace and its
    /// BossTargeting and WarningZone sub-namespaces come first, then BossHudVisible, which sits
    /// directly in Bosses, because "BigTurretBoss" sorts before "BossHudVisibleComponent".
    /// </summary>
    public const int BigTurretBoss = 119;
    public const int BigTurretBossState = 120;
    public const int BossActivationClient = 121;
    public const int BossActive = 122;
    public const int BossDeathClientState = 123;
    public const int BossTargetingEnabled = 124;
    public const int TargetedByBoss = 125;
    public const int TargetedByBossView = 126;
    /// <summary>
    /// BossDeathCleanUp lives in BigTurretBoss.WarningZone, next to WarningZone at 128. It does not
    /// sit with BossDeathClientState at 123, which belongs to BigTurretBoss itself.
    /// </summary>
    public const int BossDeathCleanUp = 127;
    public const int WarningZone = 128;
    public const int BossHudVisible = 129;
    public const int ActivationLogicCameraInfluenceForAbility = 130;
    /// <summary>
    /// Camera is Features.Camera.CameraComponent. The other Features.Camera types fill 130 to 136
    /// around it, starting with ActivationLogicCameraInfluenceForAbility.
    /// </summary>
    public const int Camera = 131;
    public const int CameraInfluence = 132;
    /// <summary>
    /// CameraInfluenceLifeTime has no Component suffix. It follows CameraInfluence because,
    /// ignoring case, "CameraInfluenceC" sorts before "CameraInfluenceL".
    /// </summary>
    public const int CameraInfluenceLifeTime = 133;
    public const int CameraTarget = 134;
    public const int EndAbilityWatcher = 135;
    public const int OrderedDistanceToCamera = 136;
    /// <summary>
    /// Indices 137 to 139 are Features.ContestZone. LocalControl (140) and RemoteControl (141) that
    /// follow are Features.Control.
    /// </summary>
    public const int BlockedMapArea = 137;
    public const int ContestZoneScore = 138;
    public const int ContestZoneState = 139;
    public const int LocalControl = 140;
    public const int RemoteControl = 141;
    /// <summary>
    /// Indices 142 to 149 are Features.Cooldowns. Each cooldown kind (Multiple, Simple, Toggle) has
    /// its own state and description entries, and Toggle also has ToggleCooldownState.
    /// </summary>
    public const int CooldownDescription = 142;
    public const int MultipleCooldown = 143;
    public const int MultipleCooldownDescription = 144;
    public const int SimpleCooldown = 145;
    public const int SimpleCooldownDescription = 146;
    public const int ToggleCooldown = 147;
    public const int ToggleCooldownDescription = 148;
    public const int ToggleCooldownState = 149;
    /// <summary>
    /// Indices 150 to 162 are Features.Damage, with its Dots sub-namespace at 154 to 156.
    /// ShootFrame and its relatives at 158 to 162 belong to Damage, not to Weapon.
    /// </summary>
    public const int AoeHitBounds = 150;
    public const int CanBeAttackedByAlly = 151;
    public const int DamageAbsorber = 152;
    /// <summary>
    /// Damage is Features.Damage.DamageComponent. AoeDamage at 298 is a separate type under
    /// Weapon.Projectiles and has its own index.
    /// </summary>
    public const int Damage = 153;
    public const int DotEffectOnDamageTrigger = 154;
    public const int DotEffectOnDamageTriggerDescription = 155;
    public const int DotEffectSettings = 156;
    public const int HitsAccumulator = 157;
    public const int ShootBeholderFrame = 158;
    public const int ShootBeholderFrameReset = 159;
    public const int ShootFrame = 160;
    public const int ShootFrameHistory = 161;
    public const int ShootReset = 162;
    /// <summary>
    /// ServerStateReceived is the only Features.DeltaCompression entry and has no Component suffix.
    /// Ignoring case, "DeltaCompression" sorts after "Damage", which is why it follows the Damage
    /// run.
    /// </summary>
    public const int ServerStateReceived = 163;
    /// <summary>
    /// Indices 164 to 166 are Features.DropTeam. They have no tie to the Abilities.DropItem entries
    /// at 44 to 52 beyond the shared prefix.
    /// </summary>
    public const int DropTeam = 164;
    public const int DropTeamMember = 165;
    public const int DropTeamSlot = 166;
    public const int EffectState = 167;
    public const int AnimatableObject = 168;
    /// <summary>
    /// Indices 168 to 172 are Features.Environment. EffectState at 167, just before them, is the
    /// only Features.EffectState entry.
    /// </summary>
    public const int DynamicEnvironment = 169;
    public const int DynamicEnvironmentLink = 170;
    public const int DynamicEnvironmentObjectTime = 171;
    public const int DynamicEnvironmentViewLink = 172;
    /// <summary>
    /// DeathExplosion (173) and Explosion (174) make up Features.Explosions.
    /// </summary>
    public const int DeathExplosion = 173;
    public const int Explosion = 174;
    /// <summary>
    /// Game (175) and GameState (176) are Features.Game types placed directly in that namespace.
    /// </summary>
    public const int Game = 175;
    public const int GameState = 176;
    /// <summary>
    /// The SystemTime type is in Features.Main, yet it sits between the Features.Game entries and
    /// the Game.Teams.BeaconRush entry at 178. Here the list does not follow full-name order, so an
    /// index cannot be rebuilt by sorting type names, and the constants remain the reference for
    /// every position.
    /// </summary>
    public const int SystemTime = 177;
    /// <summary>
    /// This type is in Features.Game.Teams.BeaconRush. Features.Teams is a different namespace
    /// whose TeamComponent is at 264.
    /// </summary>
    public const int BeaconRushGameSettings = 178;
    public const int LeaperGuidelineTarget = 179;
    /// <summary>
    /// Indices 180 to 182 are Features.HealthRegeneration. UseHealthRegenerationActivateBorder at
    /// 34 is a different type in Ecs.Components, even though its name contains this entry's name.
    /// </summary>
    public const int HealthRegenerationActivateBorder = 180;
    public const int HealthRegeneration = 181;
    public const int HealthRegenerationStartBorder = 182;
    /// <summary>
    /// MountRequest is the only Features.Hierarchy entry. MountPoint at 117 lives in
    /// Features.Attachments and is a separate index.
    /// </summary>
    public const int MountRequest = 183;
    public const int HitAction = 184;
    /// <summary>
    /// Indices 184 to 187 are Features.Hits. HitDescription, HitHistory and HitResolver at 299 to
    /// 301 are under Weapon.Projectiles instead.
    /// </summary>
    public const int Hit = 185;
    public const int HitVfx = 186;
    public const int HitVisualizer = 187;
    /// <summary>
    /// Indices 188 to 191 are the four Features.Input block components, one each for ability, look,
    /// movement and weapon.
    /// </summary>
    public const int BlockAbilityInputOf = 188;
    public const int BlockLookInputOf = 189;
    public const int BlockMovementInputOf = 190;
    public const int BlockWeaponInputOf = 191;
    /// <summary>
    /// Indices 192 to 195 are Features.Interpolation. ClientExtrapolation belongs to this namespace
    /// as well.
    /// </summary>
    public const int ClientExtrapolation = 192;
    public const int ClientGhost = 193;
    public const int ClientInterpolation = 194;
    public const int ClientRemoteTime = 195;
    /// <summary>
    /// Indices 196 to 199 are Features.Lifecycle. MetaPartOf (200) and MetaSourceLink (201) that
    /// follow make up Features.Meta.
    /// </summary>
    public const int ClientCreateInfo = 196;
    public const int Dead = 197;
    public const int Destroy = 198;
    public const int DistanceLifecycle = 199;
    public const int MetaPartOf = 200;
    public const int MetaSourceLink = 201;
    /// <summary>
    /// Indices 202 to 224 are Features.Physics, 23 entries. PhysicsExternalForces (212) and
    /// PhysicsUnderExternalForces (217) are types without a Component suffix.
    /// </summary>
    public const int Acceleration = 202;
    public const int BodyRotation = 203;
    public const int Direction = 204;
    public const int EdgeFall = 205;
    public const int Gravity = 206;
    public const int GroundChecker = 207;
    public const int Grounded = 208;
    public const int MaxLateralSpeed = 209;
    public const int MaxPredictionTime = 210;
    /// <summary>
    /// Physics is Features.Physics.PhysicsComponent. Ignoring case, "PhysicsC" sorts before
    /// "PhysicsE", which places PhysicsExternalForces right after it.
    /// </summary>
    public const int Physics = 211;
    public const int PhysicsExternalForces = 212;
    public const int PhysicsMoveBehaviourCollection = 213;
    public const int PhysicsMoveBehaviour = 214;
    public const int PhysicsMoveSpeedFactor = 215;
    public const int PhysicsRoot = 216;
    public const int PhysicsUnderExternalForces = 217;
    /// <summary>
    /// Position (218) is a Physics entry. LastPosition at 18 is an unrelated Ecs.Components type.
    /// </summary>
    public const int Position = 218;
    public const int ReverseMovement = 219;
    public const int ScheduledHitScan = 220;
    public const int SyncPhysics = 221;
    public const int Tower = 222;
    public const int TowerRotation = 223;
    /// <summary>
    /// Velocity is the last Physics entry. The next index begins Features.Processes.
    /// </summary>
    public const int Velocity = 224;
    /// <summary>
    /// Indices 225 to 232 are Features.Processes. Their relative order follows the type names, for
    /// example ProcessAfter, then ProcessAfterDelay, then ProcessBefore.
    /// </summary>
    public const int ProcessAfter = 225;
    public const int ProcessAfterDelay = 226;
    public const int ProcessBefore = 227;
    public const int ProcessBeforeDelay = 228;
    public const int Process = 229;
    /// <summary>
    /// The type name ends in Base, not in Component, so the name string keeps the whole simple name
    /// "ProcessComponentBase". Only a trailing Component is dropped. ProcessDelayComponentBase at
    /// 232 follows the same pattern.
    /// </summary>
    public const int ProcessComponentBase = 230;
    public const int ProcessDelay = 231;
    public const int ProcessDelayComponentBase = 232;
    /// <summary>
    /// Indices 233 to 237 are Features.Projectiles. This namespace is separate from
    /// Weapon.Projectiles, whose entries sit at 298 to 308.
    /// </summary>
    public const int EffectAsParticleSpawnRequest = 233;
    public const int EffectId = 234;
    public const int Following = 235;
    public const int Forward = 236;
    public const int ProjectileAsParticle = 237;
    /// <summary>
    /// Indices 238 to 252 are Features.Replication. Most of its field and list types (BoolField,
    /// ListOfInt, Vector3Field and so on) have no Component suffix.
    /// </summary>
    public const int AutoReplicationApplied = 238;
    public const int BoolField = 239;
    public const int FloatField = 240;
    public const int IntField = 241;
    public const int ListOfFloat = 242;
    public const int ListOfInt = 243;
    public const int ListOfStrings = 244;
    public const int ListOfUint = 245;
    /// <summary>
    /// Replication is ReplicationComponent. ReplicationId (247) and ReplicationManager (248) follow
    /// it because "ReplicationC" sorts before "ReplicationI" and "ReplicationM".
    /// </summary>
    public const int Replication = 246;
    public const int ReplicationId = 247;
    public const int ReplicationManager = 248;
    public const int StringField = 249;
    public const int UintField = 250;
    public const int Vector2Field = 251;
    public const int Vector3Field = 252;
    /// <summary>
    /// Indices 253 to 257 are Features.Role. Scenario at 258 is the only Features.Scenario entry.
    /// </summary>
    public const int ControlledCharacterStateRole = 253;
    public const int FreeCameraStateRole = 254;
    public const int NotAvailableCharactersStateRole = 255;
    public const int PlayerControlRole = 256;
    public const int SelectSpawnCharacterStateRole = 257;
    public const int Scenario = 258;
    /// <summary>
    /// SightAttachedToAimPoint (259) comes before Sight (260) because, ignoring case, "SightA"
    /// sorts before "SightC" in SightComponent.
    /// </summary>
    public const int SightAttachedToAimPoint = 259;
    public const int Sight = 260;
    /// <summary>
    /// Indices 261 to 263 are Features.Sound.
    /// </summary>
    public const int SoundMap = 261;
    public const int SoundService = 262;
    public const int UnregisterSoundTimer = 263;
    /// <summary>
    /// Team is the only Features.Teams entry. The Game.Teams.BeaconRush entry is at 178.
    /// </summary>
    public const int Team = 264;
    /// <summary>
    /// Indices 265 to 268 are Features.Time. None of them is the Time constant at 33, which points
    /// to Ecs.Components.TimeComponent.
    /// </summary>
    public const int LifeTime = 265;
    public const int Ticks = 266;
    public const int TickTime = 267;
    public const int TransferredTime = 268;
    /// <summary>
    /// TravolatorZone is the only Features.TravolatorZone entry. VehicleTargetSpeed (270) and
    /// VehicleWheelsSteerAngle (271) that follow are Features.Vehicles.
    /// </summary>
    public const int TravolatorZone = 269;
    public const int VehicleTargetSpeed = 270;
    public const int VehicleWheelsSteerAngle = 271;
    /// <summary>
    /// Indices 272 to 282 are Features.Visibility. Invisible and the Visibility entries are
    /// separate indices, and InvisibilityAbility at 59 is yet another type under Abilities.
    /// </summary>
    public const int Invisible = 272;
    public const int VisibilityCheck = 273;
    public const int VisibilityCheckTime = 274;
    public const int VisibilityDisableTeamTracking = 275;
    public const int VisibilityMarker = 276;
    public const int VisibilityMember = 277;
    public const int VisibilityTracker = 278;
    public const int VisibilityTrackerRestriction = 279;
    public const int VisibilityTrackerView = 280;
    public const int VisibilityViewMarker = 281;
    public const int VisibleTeam = 282;
    /// <summary>
    /// Vfx (283) and VfxRequest (284) are Features.VisualEffects. The VfxRequest type has no
    /// Component suffix, while HitVfx at 186 belongs to Features.Hits.
    /// </summary>
    public const int Vfx = 283;
    public const int VfxRequest = 284;
    /// <summary>
    /// Indices 285 to 329 are Features.Weapon, 45 entries. Its sub-namespaces are ClipBasedWeapon
    /// (286, 287), DamageZones (288 to 291), Projectiles (298 to 308) and Trajectories (315), each
    /// inserted where its name sorts.
    /// </summary>
    public const int ClientWeaponEvents = 285;
    public const int WeaponClip = 286;
    public const int WeaponClipReloading = 287;
    /// <summary>
    /// Indices 288 to 291 are Weapon.DamageZones. They are not part of the Features.Damage run at
    /// 150 to 162.
    /// </summary>
    public const int DamageZoneDescription = 288;
    public const int DamageZoneGenerator = 289;
    public const int DamageZoneGroupRef = 290;
    public const int DamageZoneGroupsMap = 291;
    public const int DeprecateHitPrediction = 292;
    public const int DisabledWeapon = 293;
    public const int FriendlyFire = 294;
    public const int ImmediatelyUpdateRequested = 295;
    public const int ProjectileNextPosition = 296;
    /// <summary>
    /// ProjectileRotation sits directly in Weapon. It falls before the Weapon.Projectiles run
    /// because, ignoring case, "ProjectileR" sorts before "Projectiles".
    /// </summary>
    public const int ProjectileRotation = 297;
    /// <summary>
    /// AoeDamage opens Weapon.Projectiles. It is unrelated by namespace to AoeHitBounds at 150 in
    /// Features.Damage.
    /// </summary>
    public const int AoeDamage = 298;
    public const int HitDescription = 299;
    public const int HitHistory = 300;
    public const int HitResolver = 301;
    /// <summary>
    /// Projectile is Weapon.Projectiles.ProjectileComponent. ProjectilesCount at 28 and
    /// ProjectileAsParticle at 237 belong to other namespaces.
    /// </summary>
    public const int Projectile = 302;
    public const int ProjectileDynamicSpeed = 303;
    public const int ProjectileLifecycle = 304;
    public const int ProjectileShooting = 305;
    public const int ProjectileSpawnResolver = 306;
    public const int ProjectileVolume = 307;
    public const int ScheduledAoeScan = 308;
    /// <summary>
    /// ReloadsCount returns to types placed directly in Weapon, after the Projectiles
    /// sub-namespace, since "ReloadsCount" sorts after "Projectiles".
    /// </summary>
    public const int ReloadsCount = 309;
    public const int Shoot = 310;
    public const int ShootRequested = 311;
    public const int ShotDelay = 312;
    public const int ShotsCount = 313;
    /// <summary>
    /// TimeSinceLastShot has no Component suffix. It sorts before Weapon.Trajectories at 315
    /// because "Ti" precedes "Tr".
    /// </summary>
    public const int TimeSinceLastShot = 314;
    public const int ProjectileTrajectory = 315;
    public const int WeaponBalanceCache = 316;
    public const int WeaponBalance = 317;
    public const int WeaponBurstSize = 318;
    /// <summary>
    /// Weapon is WeaponComponent. Ignoring case, "WeaponC" sorts after "WeaponBurstSize" and before
    /// "WeaponDynamicStray", which fixes its index at 319.
    /// </summary>
    public const int Weapon = 319;
    public const int WeaponDynamicStray = 320;
    public const int WeaponMaxShotsCount = 321;
    public const int WeaponMetaDefinitions = 322;
    public const int WeaponMountDevice = 323;
    public const int WeaponMultipleTargets = 324;
    public const int WeaponOutOfSyncTimeout = 325;
    /// <summary>
    /// WeaponsCollection precedes WeaponShootingTimePoints, so the order ignores letter case:
    /// "weaponsc" comes before "weaponsh", whereas a case-sensitive comparison would put the
    /// capital S first.
    /// </summary>
    public const int WeaponsCollection = 326;
    public const int WeaponShootingTimePoints = 327;
    public const int WeaponTimeout = 328;
    public const int WeaponVisualDefinitions = 329;
    /// <summary>
    /// ZoneBeholder is the only Features.Zones entry and the last of the Features types.
    /// </summary>
    public const int ZoneBeholder = 330;
    /// <summary>
    /// The type sits directly in the Ecs namespace. Ignoring case, "Ecs.LeaveGameRequestComponent"
    /// sorts after every "Ecs.Features" name, which places it after the whole Features block.
    /// </summary>
    public const int LeaveGameRequest = 331;
    /// <summary>
    /// The type is in Ecs.Components, yet it is listed last rather than among indices 2 to 36, so
    /// its position is out of full-name order. As the final entry it holds the highest index, one
    /// below TotalComponents.
    /// </summary>
    public const int ViewControllerLoadingRequest = 332;

    /// <summary>
    /// Equals the highest index, 332, plus one, and matches the length of both arrays, so a loop
    /// from 0 while below TotalComponents visits each component once. Using 333 or more, or a
    /// negative number, as an array index throws IndexOutOfRangeException. Like the index
    /// constants, it is a const, so its value is copied into calling code at compile time, and
    /// other assemblies see a changed number only after they are rebuilt.
    /// </summary>
    public const int TotalComponents = 333;

    /// <summary>
    /// Holds, at each index, the identifier of the matching constant as a string, so
    /// componentNames[Health] is "Health". Each string is the simple type name with a trailing
    /// Component removed, or the full simple name when there is no such suffix. Because each string
    /// equals a distinct member name of this class, no two entries are equal, and searching the
    /// array turns a name back into an index. readonly fixes only the array reference, so the
    /// entries stay as listed only as long as no code writes to them.
    /// </summary>
    public static readonly string[] componentNames = {
        "ResourceHolder",
        "AnalyticsClient",
        "Actor",
        "Asset",
        "AttachCamera",
        "Bot",
        "Character",
        "CharacterSlotNumber",
        "DisableRemoveViewWithParent",
        "SentSpawnRequest",
        "Disable",
        "EntityIdentity",
        "Faction",
        "Health",
        "HudCommonHpBar",
        "HudHpWithShieldBar",
        "HudShieldHpBar",
        "Input",
        "LastPosition",
        "LastSpawnedCharacter",
        "LocalPlayer",
        "MaterialFloat",
        "MaxHealth",
        "NearTheGround",
        "NetworkStatus",
        "OwnerId",
        "Parent",
        "PhysicalDamageAcceptor",
        "ProjectilesCount",
        "RemoteFrame",
        "LastKnownServerState",
        "SpawnBotRequest",
        "SpawnedCharacter",
        "Time",
        "UseHealthRegenerationActivateBorder",
        "View",
        "ViewDirection",
        "Ability",
        "AbilityDescription",
        "AbilityStopOnClientCallback",
        "AbilityUseOnClientCallback",
        "ActivateByAbility",
        "CharacterAbilityIndex",
        "ClientOnlyAbility",
        "DropItemAbilityActivationParameters",
        "DropItem",
        "DropItemSpawnPosition",
        "DropItemTurretAbilityActivationParameters",
        "DropItemTurretAbilitySettings",
        "Turret",
        "TurretSpawner",
        "DropItemWallShieldAbilitySettings",
        "ItemSpawner",
        "AbilityGuideline",
        "ClientHankAbilityInitRequest",
        "HankAbility",
        "HankPreparingState",
        "HealthRegenerationPassiveAbility",
        "ClientInvisibilityAbilityRequest",
        "InvisibilityAbility",
        "JumpAbilityState",
        "ClientLeaperInitAbilityRequest",
        "LeaperAbility",
        "LeaperAbilityStopped",
        "LeaperAimingState",
        "LeaperJumpState",
        "LeaperRemoteTrack",
        "PassiveShieldActivationSettings",
        "PassiveShield",
        "ClientPuskarAbilitySpawnRequest",
        "PuskarAbility",
        "RelatedToAbility",
        "SelfEnergyShield",
        "SelfEnergyShieldRef",
        "ShieldAbilitySettings",
        "Shield",
        "SubAbility",
        "SwarmAbilityBlocked",
        "SwarmAbility",
        "SwarmClientInitAbilityRequest",
        "SwarmClientState",
        "SwarmShootDelay",
        "ClientTransportModeInitAbilityRequest",
        "TransportModeAbility",
        "TransportModeAbilityStopped",
        "UltraShieldAbility",
        "UltraShieldClientSpawnRequest",
        "ActivatedInThisFrame",
        "Activation",
        "ActivationConfirms",
        "ActivationRequest",
        "ActivationRequestsHistory",
        "ActivationRequestTimeout",
        "Active",
        "DeactivatedInThisFrame",
        "AiAbilityTarget",
        "AiBehaviour",
        "AiBrain",
        "AiCheckTime",
        "AiLookTarget",
        "AreaChecker",
        "AiNetworkSync",
        "RestrictOverrideAimPoint",
        "AimBoundingBox",
        "AimCrosshair",
        "AimMultipleTargets",
        "AimPoint",
        "AimPointFocused",
        "AimPointProvider",
        "AimScreenRect",
        "AimTarget",
        "AimTargetLocked",
        "AimToSceneNodeCommand",
        "ManualTargetLock",
        "NextTargetRequest",
        "AnimatorStateView",
        "AnimatorStateViewController",
        "MountPoint",
        "BeaconClientState",
        "BigTurretBoss",
        "BigTurretBossState",
        "BossActivationClient",
        "BossActive",
        "BossDeathClientState",
        "BossTargetingEnabled",
        "TargetedByBoss",
        "TargetedByBossView",
        "BossDeathCleanUp",
        "WarningZone",
        "BossHudVisible",
        "ActivationLogicCameraInfluenceForAbility",
        "Camera",
        "CameraInfluence",
        "CameraInfluenceLifeTime",
        "CameraTarget",
        "EndAbilityWatcher",
        "OrderedDistanceToCamera",
        "BlockedMapArea",
        "ContestZoneScore",
        "ContestZoneState",
        "LocalControl",
        "RemoteControl",
        "CooldownDescription",
        "MultipleCooldown",
        "MultipleCooldownDescription",
        "SimpleCooldown",
        "SimpleCooldownDescription",
        "ToggleCooldown",
        "ToggleCooldownDescription",
        "ToggleCooldownState",
        "AoeHitBounds",
        "CanBeAttackedByAlly",
        "DamageAbsorber",
        "Damage",
        "DotEffectOnDamageTrigger",
        "DotEffectOnDamageTriggerDescription",
        "DotEffectSettings",
        "HitsAccumulator",
        "ShootBeholderFrame",
        "ShootBeholderFrameReset",
        "ShootFrame",
        "ShootFrameHistory",
        "ShootReset",
        "ServerStateReceived",
        "DropTeam",
        "DropTeamMember",
        "DropTeamSlot",
        "EffectState",
        "AnimatableObject",
        "DynamicEnvironment",
        "DynamicEnvironmentLink",
        "DynamicEnvironmentObjectTime",
        "DynamicEnvironmentViewLink",
        "DeathExplosion",
        "Explosion",
        "Game",
        "GameState",
        "SystemTime",
        "BeaconRushGameSettings",
        "LeaperGuidelineTarget",
        "HealthRegenerationActivateBorder",
        "HealthRegeneration",
        "HealthRegenerationStartBorder",
        "MountRequest",
        "HitAction",
        "Hit",
        "HitVfx",
        "HitVisualizer",
        "BlockAbilityInputOf",
        "BlockLookInputOf",
        "BlockMovementInputOf",
        "BlockWeaponInputOf",
        "ClientExtrapolation",
        "ClientGhost",
        "ClientInterpolation",
        "ClientRemoteTime",
        "ClientCreateInfo",
        "Dead",
        "Destroy",
        "DistanceLifecycle",
        "MetaPartOf",
        "MetaSourceLink",
        "Acceleration",
        "BodyRotation",
        "Direction",
        "EdgeFall",
        "Gravity",
        "GroundChecker",
        "Grounded",
        "MaxLateralSpeed",
        "MaxPredictionTime",
        "Physics",
        "PhysicsExternalForces",
        "PhysicsMoveBehaviourCollection",
        "PhysicsMoveBehaviour",
        "PhysicsMoveSpeedFactor",
        "PhysicsRoot",
        "PhysicsUnderExternalForces",
        "Position",
        "ReverseMovement",
        "ScheduledHitScan",
        "SyncPhysics",
        "Tower",
        "TowerRotation",
        "Velocity",
        "ProcessAfter",
        "ProcessAfterDelay",
        "ProcessBefore",
        "ProcessBeforeDelay",
        "Process",
        "ProcessComponentBase",
        "ProcessDelay",
        "ProcessDelayComponentBase",
        "EffectAsParticleSpawnRequest",
        "EffectId",
        "Following",
        "Forward",
        "ProjectileAsParticle",
        "AutoReplicationApplied",
        "BoolField",
        "FloatField",
        "IntField",
        "ListOfFloat",
        "ListOfInt",
        "ListOfStrings",
        "ListOfUint",
        "Replication",
        "ReplicationId",
        "ReplicationManager",
        "StringField",
        "UintField",
        "Vector2Field",
        "Vector3Field",
        "ControlledCharacterStateRole",
        "FreeCameraStateRole",
        "NotAvailableCharactersStateRole",
        "PlayerControlRole",
        "SelectSpawnCharacterStateRole",
        "Scenario",
        "SightAttachedToAimPoint",
        "Sight",
        "SoundMap",
        "SoundService",
        "UnregisterSoundTimer",
        "Team",
        "LifeTime",
        "Ticks",
        "TickTime",
        "TransferredTime",
        "TravolatorZone",
        "VehicleTargetSpeed",
        "VehicleWheelsSteerAngle",
        "Invisible",
        "VisibilityCheck",
        "VisibilityCheckTime",
        "VisibilityDisableTeamTracking",
        "VisibilityMarker",
        "VisibilityMember",
        "VisibilityTracker",
        "VisibilityTrackerRestriction",
        "VisibilityTrackerView",
        "VisibilityViewMarker",
        "VisibleTeam",
        "Vfx",
        "VfxRequest",
        "ClientWeaponEvents",
        "WeaponClip",
        "WeaponClipReloading",
        "DamageZoneDescription",
        "DamageZoneGenerator",
        "DamageZoneGroupRef",
        "DamageZoneGroupsMap",
        "DeprecateHitPrediction",
        "DisabledWeapon",
        "FriendlyFire",
        "ImmediatelyUpdateRequested",
        "ProjectileNextPosition",
        "ProjectileRotation",
        "AoeDamage",
        "HitDescription",
        "HitHistory",
        "HitResolver",
        "Projectile",
        "ProjectileDynamicSpeed",
        "ProjectileLifecycle",
        "ProjectileShooting",
        "ProjectileSpawnResolver",
        "ProjectileVolume",
        "ScheduledAoeScan",
        "ReloadsCount",
        "Shoot",
        "ShootRequested",
        "ShotDelay",
        "ShotsCount",
        "TimeSinceLastShot",
        "ProjectileTrajectory",
        "WeaponBalanceCache",
        "WeaponBalance",
        "WeaponBurstSize",
        "Weapon",
        "WeaponDynamicStray",
        "WeaponMaxShotsCount",
        "WeaponMetaDefinitions",
        "WeaponMountDevice",
        "WeaponMultipleTargets",
        "WeaponOutOfSyncTimeout",
        "WeaponsCollection",
        "WeaponShootingTimePoints",
        "WeaponTimeout",
        "WeaponVisualDefinitions",
        "ZoneBeholder",
        "LeaveGameRequest",
        "ViewControllerLoadingRequest"
    };

    /// <summary>
    /// Holds the System.Type for each index, so componentTypes[i] and componentNames[i] always
    /// describe the same component if the lists are kept aligned. typeof resolves at compile time,
    /// so a renamed or deleted component type stops the build here instead of failing at run time.
    /// Entries follow full type name order, ignoring case, apart from SystemTime at 177 and
    /// ViewControllerLoadingRequest at 332. No run-time check confirms that this array,
    /// componentNames and the constants line up, so a type added at the wrong position silently
    /// pairs every later index with the wrong type.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(Talvitec.Jas.Client.Features.ResourceSystem.ResourceHolderComponent),
        typeof(Talvitec.Jas.Shared.AnalyticsClientComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ActorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AttachCameraComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.CharacterSlotNumberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.DisableRemoveViewWithParent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.SentSpawnRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.DisableComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.EntityIdentityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.FactionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HealthComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HudCommonHpBarComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HudHpWithShieldBarComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HudShieldHpBarComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.InputComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastPositionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LastSpawnedCharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.LocalPlayerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaterialFloatComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.MaxHealthComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.NearTheGroundComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.NetworkStatusComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.OwnerIdComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ParentComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.PhysicalDamageAcceptorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ProjectilesCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.RemoteFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server.LastKnownServerStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.SpawnBotRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.SpawnedCharacterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.UseHealthRegenerationActivateBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ViewComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ViewDirectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityStopOnClientCallbackComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AbilityUseOnClientCallbackComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ActivateByAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.CharacterAbilityIndex),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.ClientOnlyAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemAbilityActivationParametersComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemSpawnPositionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilityActivationParametersComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.DropItemTurretAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret.TurretSpawnerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield.DropItemWallShieldAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.ItemSpawnerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines.AbilityGuidelineComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.ClientHankAbilityInitRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank.HankPreparingStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive.HealthRegenerationPassiveAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.ClientInvisibilityAbilityRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility.InvisibilityAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump.JumpAbilityStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.ClientLeaperInitAbilityRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAbilityStoppedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperAimingStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperJumpStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper.LeaperRemoteTrackComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldActivationSettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield.PassiveShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.ClientPuskarAbilitySpawnRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar.PuskarAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RelatedToAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield.SelfEnergyShieldRefComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield.ShieldAbilitySettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield.ShieldComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SubAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityBlockedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientInitAbilityRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmClientStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm.SwarmShootDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.ClientTransportModeInitAbilityRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode.TransportModeAbilityStoppedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield.UltraShieldClientSpawnRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivatedInThisFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationConfirmsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestsHistoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActivationRequestTimeoutComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.ActiveComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation.DeactivatedInThisFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiAbilityTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBrainComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCheckTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiLookTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network.AiNetworkSyncComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting.RestrictOverrideAimPoint),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimBoundingBoxComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimCrosshairComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimMultipleTargetsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointFocusedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimPointProviderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimScreenRectComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimTargetLocked),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimToSceneNodeCommandComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.ManualTargetLock),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.NextTargetRequest),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Attachments.MountPointComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActivationClientComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossActiveComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathClientStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.BossTargetingEnabledComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossTargeting.TargetedByBossViewComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.BossDeathCleanUpComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.WarningZone.WarningZoneComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BossHudVisibleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.ActivationLogicCameraInfluenceForAbilityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraInfluenceLifeTime),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.CameraTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.EndAbilityWatcherComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera.OrderedDistanceToCameraComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneScoreComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.ContestZoneStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Control.LocalControlComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Control.RemoteControlComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.CooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.MultipleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.SimpleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.ToggleCooldownStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.CanBeAttackedByAllyComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageAbsorberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.DamageComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectOnDamageTriggerDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots.DotEffectSettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.HitsAccumulatorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootBeholderFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootBeholderFrameResetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootFrameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootFrameHistoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.ShootResetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression.ServerStateReceived),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamMemberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam.DropTeamSlotComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState.EffectStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentLinkComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentObjectTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.DynamicEnvironmentViewLinkComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.DeathExplosionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Explosions.ExplosionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.GameStateComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Main.SystemTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Guidelines.LeaperGuidelineTargetComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationActivateBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration.HealthRegenerationStartBorderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy.MountRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitActionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVfxComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits.HitVisualizerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockLookInputOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockMovementInputOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockWeaponInputOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientExtrapolationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientGhostComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientInterpolationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.ClientRemoteTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.ClientCreateInfoComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DeadComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DistanceLifecycleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaPartOfComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta.MetaSourceLinkComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.AccelerationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.DirectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.EdgeFallComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GravityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundCheckerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.GroundedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxLateralSpeedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.MaxPredictionTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsExternalForces),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourCollectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveBehaviourComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsMoveSpeedFactorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsRootComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsUnderExternalForces),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PositionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.ReverseMovementComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.ScheduledHitScanComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.SyncPhysicsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.TowerRotationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.VelocityComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponentBase),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponentBase),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectAsParticleSpawnRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.EffectIdComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.FollowingComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ForwardComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles.ProjectileAsParticleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.AutoReplicationAppliedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.BoolField),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfFloat),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfStrings),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfUint),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationIdComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ReplicationManagerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector2Field),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.ControlledCharacterStateRoleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.FreeCameraStateRoleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.NotAvailableCharactersStateRoleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.PlayerControlRoleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role.SelectSpawnCharacterStateRoleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.ScenarioComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight.SightAttachedToAimPointComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight.SightComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundMapComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundServiceComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.UnregisterSoundTimerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.TeamComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.LifeTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TicksComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TickTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.TransferredTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZoneComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleTargetSpeedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Vehicles.VehicleWheelsSteerAngleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.InvisibleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityCheckComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityCheckTimeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityDisableTeamTrackingComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityMarkerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityMemberComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityTrackerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityTrackerRestrictionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityTrackerViewComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibilityViewMarkerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility.VisibleTeamComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects.VfxComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects.VfxRequest),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClientWeaponEventsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon.WeaponClipReloadingComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGeneratorComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupRefComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones.DamageZoneGroupsMapComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DeprecateHitPredictionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DisabledWeaponComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.FriendlyFireComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ImmediatelyUpdateRequestedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileNextPositionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ProjectileRotationComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitDescriptionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitHistoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.HitResolverComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileDynamicSpeedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileLifecycleComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileShootingComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileSpawnResolverComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ProjectileVolumeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.ScheduledAoeScanComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ReloadsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShootComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShootRequestedComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShotDelayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ShotsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.TimeSinceLastShot),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.ProjectileTrajectoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceCacheComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBalanceComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponBurstSizeComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStrayComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMaxShotsCountComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMetaDefinitionsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMountDeviceComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponMultipleTargetsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponOutOfSyncTimeoutComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponsCollectionComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingTimePointsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponTimeoutComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponVisualDefinitionsComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones.ZoneBeholderComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.LeaveGameRequestComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.ViewControllerLoadingRequestComponent)
    };
}
