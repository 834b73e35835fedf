/// <summary>
/// Supplies cached Entitas matchers for ClientEntity, one for each component index in
/// ClientComponentsLookup, plus four helpers that build combined matchers. Each static property
/// builds its matcher on first read with Matcher.AllOf over a single index. It then attaches the
/// lookup's componentNames table so the matcher can report names rather than bare numbers, and
/// stores the result in its own static field, so every later read returns that same instance. The
/// AllOf and AnyOf helpers pass straight through to Entitas.Matcher&lt;ClientEntity&gt; and
/// allocate a new matcher on every call. No call order is required, because each property builds
/// its own matcher when it is first read.
/// </summary>
public sealed class ClientMatcher {

    /// <summary>
    /// Cache for the Ability property. This field, like every _matcher field below, stays null
    /// until its property is first read, then holds one matcher for the rest of the process. Each
    /// field is written only by its own getter, so adding a component means adding a field and a
    /// getter that use the same name.
    /// </summary>
    static Entitas.IMatcher<ClientEntity> _matcherAbility;
    static Entitas.IMatcher<ClientEntity> _matcherAbilityDescription;
    static Entitas.IMatcher<ClientEntity> _matcherAbilityGuideline;
    static Entitas.IMatcher<ClientEntity> _matcherAbilityStopOnClientCallback;
    static Entitas.IMatcher<ClientEntity> _matcherAbilityUseOnClientCallback;
    static Entitas.IMatcher<ClientEntity> _matcherAcceleration;
    static Entitas.IMatcher<ClientEntity> _matcherActivateByAbility;
    static Entitas.IMatcher<ClientEntity> _matcherActivatedInThisFrame;
    static Entitas.IMatcher<ClientEntity> _matcherActivation;
    static Entitas.IMatcher<ClientEntity> _matcherActivationConfirms;
    static Entitas.IMatcher<ClientEntity> _matcherActivationLogicCameraInfluenceForAbility;
    static Entitas.IMatcher<ClientEntity> _matcherActivationRequest;
    static Entitas.IMatcher<ClientEntity> _matcherActivationRequestTimeout;
    static Entitas.IMatcher<ClientEntity> _matcherActivationRequestsHistory;
    static Entitas.IMatcher<ClientEntity> _matcherActive;
    static Entitas.IMatcher<ClientEntity> _matcherActor;
    static Entitas.IMatcher<ClientEntity> _matcherAiAbilityTarget;
    static Entitas.IMatcher<ClientEntity> _matcherAiBehaviour;
    static Entitas.IMatcher<ClientEntity> _matcherAiBrain;
    static Entitas.IMatcher<ClientEntity> _matcherAiCheckTime;
    static Entitas.IMatcher<ClientEntity> _matcherAiLookTarget;
    static Entitas.IMatcher<ClientEntity> _matcherAiNetworkSync;
    static Entitas.IMatcher<ClientEntity> _matcherAimBoundingBox;
    static Entitas.IMatcher<ClientEntity> _matcherAimCrosshair;
    static Entitas.IMatcher<ClientEntity> _matcherAimMultipleTargets;
    static Entitas.IMatcher<ClientEntity> _matcherAimPoint;
    static Entitas.IMatcher<ClientEntity> _matcherAimPointFocused;
    static Entitas.IMatcher<ClientEntity> _matcherAimPointProvider;
    static Entitas.IMatcher<ClientEntity> _matcherAimScreenRect;
    static Entitas.IMatcher<ClientEntity> _matcherAimTarget;
    static Entitas.IMatcher<ClientEntity> _matcherAimTargetLocked;
    static Entitas.IMatcher<ClientEntity> _matcherAimToSceneNodeCommand;
    static Entitas.IMatcher<ClientEntity> _matcherAnalyticsClient;
    static Entitas.IMatcher<ClientEntity> _matcherAnimatableObject;
    static Entitas.IMatcher<ClientEntity> _matcherAnimatorStateView;
    static Entitas.IMatcher<ClientEntity> _matcherAnimatorStateViewController;
    static Entitas.IMatcher<ClientEntity> _matcherAoeDamage;
    static Entitas.IMatcher<ClientEntity> _matcherAoeHitBounds;
    static Entitas.IMatcher<ClientEntity> _matcherAreaChecker;
    static Entitas.IMatcher<ClientEntity> _matcherAsset;
    static Entitas.IMatcher<ClientEntity> _matcherAttachCamera;
    static Entitas.IMatcher<ClientEntity> _matcherAutoReplicationApplied;
    static Entitas.IMatcher<ClientEntity> _matcherBeaconClientState;
    static Entitas.IMatcher<ClientEntity> _matcherBeaconRushGameSettings;
    static Entitas.IMatcher<ClientEntity> _matcherBigTurretBoss;
    static Entitas.IMatcher<ClientEntity> _matcherBigTurretBossState;
    static Entitas.IMatcher<ClientEntity> _matcherBlockAbilityInputOf;
    static Entitas.IMatcher<ClientEntity> _matcherBlockLookInputOf;
    static Entitas.IMatcher<ClientEntity> _matcherBlockMovementInputOf;
    static Entitas.IMatcher<ClientEntity> _matcherBlockWeaponInputOf;
    static Entitas.IMatcher<ClientEntity> _matcherBlockedMapArea;
    static Entitas.IMatcher<ClientEntity> _matcherBodyRotation;
    static Entitas.IMatcher<ClientEntity> _matcherBoolField;
    static Entitas.IMatcher<ClientEntity> _matcherBossActivationClient;
    static Entitas.IMatcher<ClientEntity> _matcherBossActive;
    static Entitas.IMatcher<ClientEntity> _matcherBossDeathCleanUp;
    static Entitas.IMatcher<ClientEntity> _matcherBossDeathClientState;
    static Entitas.IMatcher<ClientEntity> _matcherBossHudVisible;
    static Entitas.IMatcher<ClientEntity> _matcherBossTargetingEnabled;
    static Entitas.IMatcher<ClientEntity> _matcherBot;
    static Entitas.IMatcher<ClientEntity> _matcherCamera;
    static Entitas.IMatcher<ClientEntity> _matcherCameraInfluence;
    static Entitas.IMatcher<ClientEntity> _matcherCameraInfluenceLifeTime;
    static Entitas.IMatcher<ClientEntity> _matcherCameraTarget;
    static Entitas.IMatcher<ClientEntity> _matcherCanBeAttackedByAlly;
    static Entitas.IMatcher<ClientEntity> _matcherCharacterAbilityIndex;
    static Entitas.IMatcher<ClientEntity> _matcherCharacter;
    static Entitas.IMatcher<ClientEntity> _matcherCharacterSlotNumber;
    static Entitas.IMatcher<ClientEntity> _matcherClientCreateInfo;
    static Entitas.IMatcher<ClientEntity> _matcherClientExtrapolation;
    static Entitas.IMatcher<ClientEntity> _matcherClientGhost;
    static Entitas.IMatcher<ClientEntity> _matcherClientHankAbilityInitRequest;
    static Entitas.IMatcher<ClientEntity> _matcherClientInterpolation;
    static Entitas.IMatcher<ClientEntity> _matcherClientInvisibilityAbilityRequest;
    static Entitas.IMatcher<ClientEntity> _matcherClientLeaperInitAbilityRequest;
    static Entitas.IMatcher<ClientEntity> _matcherClientOnlyAbility;
    static Entitas.IMatcher<ClientEntity> _matcherClientPuskarAbilitySpawnRequest;
    static Entitas.IMatcher<ClientEntity> _matcherClientRemoteTime;
    static Entitas.IMatcher<ClientEntity> _matcherClientTransportModeInitAbilityRequest;
    static Entitas.IMatcher<ClientEntity> _matcherClientWeaponEvents;
    static Entitas.IMatcher<ClientEntity> _matcherContestZoneScore;
    static Entitas.IMatcher<ClientEntity> _matcherContestZoneState;
    static Entitas.IMatcher<ClientEntity> _matcherControlledCharacterStateRole;
    static Entitas.IMatcher<ClientEntity> _matcherCooldownDescription;
    static Entitas.IMatcher<ClientEntity> _matcherDamageAbsorber;
    static Entitas.IMatcher<ClientEntity> _matcherDamage;
    static Entitas.IMatcher<ClientEntity> _matcherDamageZoneDescription;
    static Entitas.IMatcher<ClientEntity> _matcherDamageZoneGenerator;
    static Entitas.IMatcher<ClientEntity> _matcherDamageZoneGroupRef;
    static Entitas.IMatcher<ClientEntity> _matcherDamageZoneGroupsMap;
    static Entitas.IMatcher<ClientEntity> _matcherDeactivatedInThisFrame;
    static Entitas.IMatcher<ClientEntity> _matcherDead;
    static Entitas.IMatcher<ClientEntity> _matcherDeathExplosion;
    static Entitas.IMatcher<ClientEntity> _matcherDeprecateHitPrediction;
    static Entitas.IMatcher<ClientEntity> _matcherDestroy;
    static Entitas.IMatcher<ClientEntity> _matcherDirection;
    static Entitas.IMatcher<ClientEntity> _matcherDisable;
    static Entitas.IMatcher<ClientEntity> _matcherDisableRemoveViewWithParent;
    static Entitas.IMatcher<ClientEntity> _matcherDisabledWeapon;
    static Entitas.IMatcher<ClientEntity> _matcherDistanceLifecycle;
    static Entitas.IMatcher<ClientEntity> _matcherDotEffectOnDamageTrigger;
    static Entitas.IMatcher<ClientEntity> _matcherDotEffectOnDamageTriggerDescription;
    static Entitas.IMatcher<ClientEntity> _matcherDotEffectSettings;
    static Entitas.IMatcher<ClientEntity> _matcherDropItemAbilityActivationParameters;
    static Entitas.IMatcher<ClientEntity> _matcherDropItem;
    static Entitas.IMatcher<ClientEntity> _matcherDropItemSpawnPosition;
    static Entitas.IMatcher<ClientEntity> _matcherDropItemTurretAbilityActivationParameters;
    static Entitas.IMatcher<ClientEntity> _matcherDropItemTurretAbilitySettings;
    static Entitas.IMatcher<ClientEntity> _matcherDropItemWallShieldAbilitySettings;
    static Entitas.IMatcher<ClientEntity> _matcherDropTeam;
    static Entitas.IMatcher<ClientEntity> _matcherDropTeamMember;
    static Entitas.IMatcher<ClientEntity> _matcherDropTeamSlot;
    static Entitas.IMatcher<ClientEntity> _matcherDynamicEnvironment;
    static Entitas.IMatcher<ClientEntity> _matcherDynamicEnvironmentLink;
    static Entitas.IMatcher<ClientEntity> _matcherDynamicEnvironmentObjectTime;
    static Entitas.IMatcher<ClientEntity> _matcherDynamicEnvironmentViewLink;
    static Entitas.IMatcher<ClientEntity> _matcherEdgeFall;
    static Entitas.IMatcher<ClientEntity> _matcherEffectAsParticleSpawnRequest;
    static Entitas.IMatcher<ClientEntity> _matcherEffectId;
    static Entitas.IMatcher<ClientEntity> _matcherEffectState;
    static Entitas.IMatcher<ClientEntity> _matcherEndAbilityWatcher;
    static Entitas.IMatcher<ClientEntity> _matcherEntityIdentity;
    static Entitas.IMatcher<ClientEntity> _matcherExplosion;
    static Entitas.IMatcher<ClientEntity> _matcherFaction;
    static Entitas.IMatcher<ClientEntity> _matcherFloatField;
    static Entitas.IMatcher<ClientEntity> _matcherFollowing;
    static Entitas.IMatcher<ClientEntity> _matcherForward;
    static Entitas.IMatcher<ClientEntity> _matcherFreeCameraStateRole;
    static Entitas.IMatcher<ClientEntity> _matcherFriendlyFire;
    static Entitas.IMatcher<ClientEntity> _matcherGame;
    static Entitas.IMatcher<ClientEntity> _matcherGameState;
    static Entitas.IMatcher<ClientEntity> _matcherGravity;
    static Entitas.IMatcher<ClientEntity> _matcherGroundChecker;
    static Entitas.IMatcher<ClientEntity> _matcherGrounded;
    static Entitas.IMatcher<ClientEntity> _matcherHankAbility;
    static Entitas.IMatcher<ClientEntity> _matcherHankPreparingState;
    static Entitas.IMatcher<ClientEntity> _matcherHealth;
    static Entitas.IMatcher<ClientEntity> _matcherHealthRegenerationActivateBorder;
    static Entitas.IMatcher<ClientEntity> _matcherHealthRegeneration;
    static Entitas.IMatcher<ClientEntity> _matcherHealthRegenerationPassiveAbility;
    static Entitas.IMatcher<ClientEntity> _matcherHealthRegenerationStartBorder;
    static Entitas.IMatcher<ClientEntity> _matcherHitAction;
    static Entitas.IMatcher<ClientEntity> _matcherHit;
    static Entitas.IMatcher<ClientEntity> _matcherHitDescription;
    static Entitas.IMatcher<ClientEntity> _matcherHitHistory;
    static Entitas.IMatcher<ClientEntity> _matcherHitResolver;
    static Entitas.IMatcher<ClientEntity> _matcherHitVfx;
    static Entitas.IMatcher<ClientEntity> _matcherHitVisualizer;
    static Entitas.IMatcher<ClientEntity> _matcherHitsAccumulator;
    static Entitas.IMatcher<ClientEntity> _matcherHudCommonHpBar;
    static Entitas.IMatcher<ClientEntity> _matcherHudHpWithShieldBar;
    static Entitas.IMatcher<ClientEntity> _matcherHudShieldHpBar;
    static Entitas.IMatcher<ClientEntity> _matcherImmediatelyUpdateRequested;
    static Entitas.IMatcher<ClientEntity> _matcherInput;
    static Entitas.IMatcher<ClientEntity> _matcherIntField;
    static Entitas.IMatcher<ClientEntity> _matcherInvisibilityAbility;
    static Entitas.IMatcher<ClientEntity> _matcherInvisible;
    static Entitas.IMatcher<ClientEntity> _matcherItemSpawner;
    static Entitas.IMatcher<ClientEntity> _matcherJumpAbilityState;
    static Entitas.IMatcher<ClientEntity> _matcherLastKnownServerState;
    static Entitas.IMatcher<ClientEntity> _matcherLastPosition;
    static Entitas.IMatcher<ClientEntity> _matcherLastSpawnedCharacter;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperAbility;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperAbilityStopped;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperAimingState;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperGuidelineTarget;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperJumpState;
    static Entitas.IMatcher<ClientEntity> _matcherLeaperRemoteTrack;
    static Entitas.IMatcher<ClientEntity> _matcherLeaveGameRequest;
    static Entitas.IMatcher<ClientEntity> _matcherLifeTime;
    static Entitas.IMatcher<ClientEntity> _matcherListOfFloat;
    static Entitas.IMatcher<ClientEntity> _matcherListOfInt;
    static Entitas.IMatcher<ClientEntity> _matcherListOfStrings;
    static Entitas.IMatcher<ClientEntity> _matcherListOfUint;
    static Entitas.IMatcher<ClientEntity> _matcherLocalControl;
    static Entitas.IMatcher<ClientEntity> _matcherLocalPlayer;
    static Entitas.IMatcher<ClientEntity> _matcherManualTargetLock;
    static Entitas.IMatcher<ClientEntity> _matcherMaterialFloat;
    static Entitas.IMatcher<ClientEntity> _matcherMaxHealth;
    static Entitas.IMatcher<ClientEntity> _matcherMaxLateralSpeed;
    static Entitas.IMatcher<ClientEntity> _matcherMaxPredictionTime;
    static Entitas.IMatcher<ClientEntity> _matcherMetaPartOf;
    static Entitas.IMatcher<ClientEntity> _matcherMetaSourceLink;
    static Entitas.IMatcher<ClientEntity> _matcherMountPoint;
    static Entitas.IMatcher<ClientEntity> _matcherMountRequest;
    static Entitas.IMatcher<ClientEntity> _matcherMultipleCooldown;
    static Entitas.IMatcher<ClientEntity> _matcherMultipleCooldownDescription;
    static Entitas.IMatcher<ClientEntity> _matcherNearTheGround;
    static Entitas.IMatcher<ClientEntity> _matcherNetworkStatus;
    static Entitas.IMatcher<ClientEntity> _matcherNextTargetRequest;
    static Entitas.IMatcher<ClientEntity> _matcherNotAvailableCharactersStateRole;
    static Entitas.IMatcher<ClientEntity> _matcherOrderedDistanceToCamera;
    static Entitas.IMatcher<ClientEntity> _matcherOwnerId;
    static Entitas.IMatcher<ClientEntity> _matcherParent;
    static Entitas.IMatcher<ClientEntity> _matcherPassiveShieldActivationSettings;
    static Entitas.IMatcher<ClientEntity> _matcherPassiveShield;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicalDamageAcceptor;
    static Entitas.IMatcher<ClientEntity> _matcherPhysics;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsExternalForces;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsMoveBehaviourCollection;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsMoveBehaviour;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsMoveSpeedFactor;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsRoot;
    static Entitas.IMatcher<ClientEntity> _matcherPhysicsUnderExternalForces;
    static Entitas.IMatcher<ClientEntity> _matcherPlayerControlRole;
    static Entitas.IMatcher<ClientEntity> _matcherPosition;
    static Entitas.IMatcher<ClientEntity> _matcherProcessAfter;
    static Entitas.IMatcher<ClientEntity> _matcherProcessAfterDelay;
    static Entitas.IMatcher<ClientEntity> _matcherProcessBefore;
    static Entitas.IMatcher<ClientEntity> _matcherProcessBeforeDelay;
    static Entitas.IMatcher<ClientEntity> _matcherProcess;
    static Entitas.IMatcher<ClientEntity> _matcherProcessComponentBase;
    static Entitas.IMatcher<ClientEntity> _matcherProcessDelay;
    static Entitas.IMatcher<ClientEntity> _matcherProcessDelayComponentBase;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileAsParticle;
    static Entitas.IMatcher<ClientEntity> _matcherProjectile;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileDynamicSpeed;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileLifecycle;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileNextPosition;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileRotation;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileShooting;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileSpawnResolver;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileTrajectory;
    static Entitas.IMatcher<ClientEntity> _matcherProjectileVolume;
    static Entitas.IMatcher<ClientEntity> _matcherProjectilesCount;
    static Entitas.IMatcher<ClientEntity> _matcherPuskarAbility;
    static Entitas.IMatcher<ClientEntity> _matcherRelatedToAbility;
    static Entitas.IMatcher<ClientEntity> _matcherReloadsCount;
    static Entitas.IMatcher<ClientEntity> _matcherRemoteControl;
    static Entitas.IMatcher<ClientEntity> _matcherRemoteFrame;
    static Entitas.IMatcher<ClientEntity> _matcherReplication;
    static Entitas.IMatcher<ClientEntity> _matcherReplicationId;
    static Entitas.IMatcher<ClientEntity> _matcherReplicationManager;
    static Entitas.IMatcher<ClientEntity> _matcherResourceHolder;
    static Entitas.IMatcher<ClientEntity> _matcherRestrictOverrideAimPoint;
    static Entitas.IMatcher<ClientEntity> _matcherReverseMovement;
    static Entitas.IMatcher<ClientEntity> _matcherScenario;
    static Entitas.IMatcher<ClientEntity> _matcherScheduledAoeScan;
    static Entitas.IMatcher<ClientEntity> _matcherScheduledHitScan;
    static Entitas.IMatcher<ClientEntity> _matcherSelectSpawnCharacterStateRole;
    static Entitas.IMatcher<ClientEntity> _matcherSelfEnergyShield;
    static Entitas.IMatcher<ClientEntity> _matcherSelfEnergyShieldRef;
    static Entitas.IMatcher<ClientEntity> _matcherSentSpawnRequest;
    static Entitas.IMatcher<ClientEntity> _matcherServerStateReceived;
    static Entitas.IMatcher<ClientEntity> _matcherShieldAbilitySettings;
    static Entitas.IMatcher<ClientEntity> _matcherShield;
    static Entitas.IMatcher<ClientEntity> _matcherShootBeholderFrame;
    static Entitas.IMatcher<ClientEntity> _matcherShootBeholderFrameReset;
    static Entitas.IMatcher<ClientEntity> _matcherShoot;
    static Entitas.IMatcher<ClientEntity> _matcherShootFrame;
    static Entitas.IMatcher<ClientEntity> _matcherShootFrameHistory;
    static Entitas.IMatcher<ClientEntity> _matcherShootRequested;
    static Entitas.IMatcher<ClientEntity> _matcherShootReset;
    static Entitas.IMatcher<ClientEntity> _matcherShotDelay;
    static Entitas.IMatcher<ClientEntity> _matcherShotsCount;
    static Entitas.IMatcher<ClientEntity> _matcherSightAttachedToAimPoint;
    static Entitas.IMatcher<ClientEntity> _matcherSight;
    static Entitas.IMatcher<ClientEntity> _matcherSimpleCooldown;
    static Entitas.IMatcher<ClientEntity> _matcherSimpleCooldownDescription;
    static Entitas.IMatcher<ClientEntity> _matcherSoundMap;
    static Entitas.IMatcher<ClientEntity> _matcherSoundService;
    static Entitas.IMatcher<ClientEntity> _matcherSpawnBotRequest;
    static Entitas.IMatcher<ClientEntity> _matcherSpawnedCharacter;
    static Entitas.IMatcher<ClientEntity> _matcherStringField;
    static Entitas.IMatcher<ClientEntity> _matcherSubAbility;
    static Entitas.IMatcher<ClientEntity> _matcherSwarmAbilityBlocked;
    static Entitas.IMatcher<ClientEntity> _matcherSwarmAbility;
    static Entitas.IMatcher<ClientEntity> _matcherSwarmClientInitAbilityRequest;
    static Entitas.IMatcher<ClientEntity> _matcherSwarmClientState;
    static Entitas.IMatcher<ClientEntity> _matcherSwarmShootDelay;
    static Entitas.IMatcher<ClientEntity> _matcherSyncPhysics;
    static Entitas.IMatcher<ClientEntity> _matcherSystemTime;
    static Entitas.IMatcher<ClientEntity> _matcherTargetedByBoss;
    static Entitas.IMatcher<ClientEntity> _matcherTargetedByBossView;
    static Entitas.IMatcher<ClientEntity> _matcherTeam;
    static Entitas.IMatcher<ClientEntity> _matcherTickTime;
    static Entitas.IMatcher<ClientEntity> _matcherTicks;
    static Entitas.IMatcher<ClientEntity> _matcherTime;
    static Entitas.IMatcher<ClientEntity> _matcherTimeSinceLastShot;
    static Entitas.IMatcher<ClientEntity> _matcherToggleCooldown;
    static Entitas.IMatcher<ClientEntity> _matcherToggleCooldownDescription;
    static Entitas.IMatcher<ClientEntity> _matcherToggleCooldownState;
    static Entitas.IMatcher<ClientEntity> _matcherTower;
    static Entitas.IMatcher<ClientEntity> _matcherTowerRotation;
    static Entitas.IMatcher<ClientEntity> _matcherTransferredTime;
    static Entitas.IMatcher<ClientEntity> _matcherTransportModeAbility;
    static Entitas.IMatcher<ClientEntity> _matcherTransportModeAbilityStopped;
    static Entitas.IMatcher<ClientEntity> _matcherTravolatorZone;
    static Entitas.IMatcher<ClientEntity> _matcherTurret;
    static Entitas.IMatcher<ClientEntity> _matcherTurretSpawner;
    static Entitas.IMatcher<ClientEntity> _matcherUintField;
    static Entitas.IMatcher<ClientEntity> _matcherUltraShieldAbility;
    static Entitas.IMatcher<ClientEntity> _matcherUltraShieldClientSpawnRequest;
    static Entitas.IMatcher<ClientEntity> _matcherUnregisterSoundTimer;
    static Entitas.IMatcher<ClientEntity> _matcherUseHealthRegenerationActivateBorder;
    static Entitas.IMatcher<ClientEntity> _matcherVector2Field;
    static Entitas.IMatcher<ClientEntity> _matcherVector3Field;
    static Entitas.IMatcher<ClientEntity> _matcherVehicleTargetSpeed;
    static Entitas.IMatcher<ClientEntity> _matcherVehicleWheelsSteerAngle;
    static Entitas.IMatcher<ClientEntity> _matcherVelocity;
    static Entitas.IMatcher<ClientEntity> _matcherVfx;
    static Entitas.IMatcher<ClientEntity> _matcherVfxRequest;
    static Entitas.IMatcher<ClientEntity> _matcherView;
    static Entitas.IMatcher<ClientEntity> _matcherViewControllerLoadingRequest;
    static Entitas.IMatcher<ClientEntity> _matcherViewDirection;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityCheck;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityCheckTime;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityDisableTeamTracking;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityMarker;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityMember;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityTracker;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityTrackerRestriction;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityTrackerView;
    static Entitas.IMatcher<ClientEntity> _matcherVisibilityViewMarker;
    static Entitas.IMatcher<ClientEntity> _matcherVisibleTeam;
    static Entitas.IMatcher<ClientEntity> _matcherWarningZone;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponBalanceCache;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponBalance;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponBurstSize;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponClip;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponClipReloading;
    static Entitas.IMatcher<ClientEntity> _matcherWeapon;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponDynamicStray;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponMaxShotsCount;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponMetaDefinitions;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponMountDevice;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponMultipleTargets;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponOutOfSyncTimeout;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponShootingTimePoints;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponTimeout;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponVisualDefinitions;
    static Entitas.IMatcher<ClientEntity> _matcherWeaponsCollection;
    static Entitas.IMatcher<ClientEntity> _matcherZoneBeholder;

    /// <summary>
    /// Builds a new matcher that accepts an entity only when the entity holds every listed index.
    /// Example: AllOf(a, b) matches an entity carrying a, b and c, but rejects one carrying only a.
    /// Nothing is cached here, so each call allocates, and no componentNames table is attached to
    /// the result.
    /// </summary>
    public static Entitas.IAllOfMatcher<ClientEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<ClientEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines already-built matchers into one all-of matcher over the union of their indices.
    /// AllOf(ClientMatcher.Position, ClientMatcher.Velocity) therefore selects only entities that
    /// have both components. Passing the cached properties is the way to get a combined matcher
    /// that still carries component names, because Entitas takes the name table from the matchers
    /// it is given.
    /// </summary>
    public static Entitas.IAllOfMatcher<ClientEntity> AllOf(params Entitas.IMatcher<ClientEntity>[] matchers) {
return Entitas.Matcher<ClientEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Lenient counterpart of the index form of AllOf: an entity matches when it holds at least one
    /// listed index. Example: AnyOf(a, b) accepts an entity with only b and rejects one with only
    /// c. A new instance is returned on every call.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ClientEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<ClientEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Merges the indices of the given matchers into one any-of matcher. For example,
    /// AnyOf(ClientMatcher.Dead, ClientMatcher.Destroy) accepts an entity that holds either
    /// component, or both. Use it when a system must react to several alternative components with a
    /// single group.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ClientEntity> AnyOf(params Entitas.IMatcher<ClientEntity>[] matchers) {
return Entitas.Matcher<ClientEntity>.AnyOf(matchers);
    }

    /// <summary>
    /// Matcher for the Ability index alone. The getter pattern shown here repeats unchanged for
    /// every property below; only the lookup index and the backing field differ, so a mistake
    /// copied between them would pair the wrong field and index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Ability {
        get {
            // Null means the matcher has not been built yet. Once the field is set, this branch is
            // skipped, so the construction work runs only on the first read.
            if (_matcherAbility == null) {
                // AllOf returns an interface type. The cast to the concrete Matcher<ClientEntity>
                // is what gives access to componentNames on the next line.
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Ability);
                // Attaches the lookup's name table so the matcher's text form lists component
                // names rather than numeric indices, which makes groups readable in debugging
                // output.
                matcher.componentNames = ClientComponentsLookup.componentNames;
                // The field is assigned only after the name table is attached, so a later read in
                // the same thread never receives a matcher without names.
                _matcherAbility = matcher;
            }

            // Every read after the first returns this same object, so all callers share one
            // matcher instance.
            return _matcherAbility;
        }
    }

    /// <summary>
    /// Selects entities holding the AbilityDescription component, whatever else they carry. The
    /// matcher is cached in _matcherAbilityDescription after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AbilityDescription {
        get {
            if (_matcherAbilityDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AbilityDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAbilityDescription = matcher;
            }

            return _matcherAbilityDescription;
        }
    }

    /// <summary>
    /// Single-index matcher on ClientComponentsLookup.AbilityGuideline. Combine it with another
    /// property, as in AllOf(ClientMatcher.Ability, ClientMatcher.AbilityGuideline), when only
    /// entities with both components should match.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AbilityGuideline {
        get {
            if (_matcherAbilityGuideline == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AbilityGuideline);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAbilityGuideline = matcher;
            }

            return _matcherAbilityGuideline;
        }
    }

    /// <summary>
    /// Matches entities holding AbilityStopOnClientCallback. The first read allocates and casts;
    /// later reads are a null check and a field return from _matcherAbilityStopOnClientCallback.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AbilityStopOnClientCallback {
        get {
            if (_matcherAbilityStopOnClientCallback == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AbilityStopOnClientCallback);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAbilityStopOnClientCallback = matcher;
            }

            return _matcherAbilityStopOnClientCallback;
        }
    }

    /// <summary>
    /// Cached all-of matcher over the AbilityUseOnClientCallback index. It is independent of the
    /// AbilityStopOnClientCallback matcher above; an entity can match one, both or neither.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AbilityUseOnClientCallback {
        get {
            if (_matcherAbilityUseOnClientCallback == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AbilityUseOnClientCallback);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAbilityUseOnClientCallback = matcher;
            }

            return _matcherAbilityUseOnClientCallback;
        }
    }

    /// <summary>
    /// Matches any entity that has the Acceleration component. An entity with Acceleration and
    /// Velocity passes, while one with only Velocity does not.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Acceleration {
        get {
            if (_matcherAcceleration == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Acceleration);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAcceleration = matcher;
            }

            return _matcherAcceleration;
        }
    }

    /// <summary>
    /// Built once over ClientComponentsLookup.ActivateByAbility and kept in
    /// _matcherActivateByAbility for the life of the process.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivateByAbility {
        get {
            if (_matcherActivateByAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivateByAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivateByAbility = matcher;
            }

            return _matcherActivateByAbility;
        }
    }

    /// <summary>
    /// Selects entities carrying ActivatedInThisFrame. When that component is removed from an
    /// entity, groups built on this matcher drop the entity.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivatedInThisFrame {
        get {
            if (_matcherActivatedInThisFrame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivatedInThisFrame);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivatedInThisFrame = matcher;
            }

            return _matcherActivatedInThisFrame;
        }
    }

    /// <summary>
    /// All-of matcher on the Activation index only. Entities holding ActivationConfirms or
    /// ActivationRequest but not Activation itself do not match, since each of those has its own
    /// index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Activation {
        get {
            if (_matcherActivation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Activation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivation = matcher;
            }

            return _matcherActivation;
        }
    }

    /// <summary>
    /// Matcher for ActivationConfirms, created on first read with the shared name table attached so
    /// it prints as a name rather than an index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivationConfirms {
        get {
            if (_matcherActivationConfirms == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivationConfirms);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivationConfirms = matcher;
            }

            return _matcherActivationConfirms;
        }
    }

    /// <summary>
    /// Matches entities holding ActivationLogicCameraInfluenceForAbility. It is cached under a
    /// field of the same long name, and the getter pattern is identical to the one above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivationLogicCameraInfluenceForAbility {
        get {
            if (_matcherActivationLogicCameraInfluenceForAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivationLogicCameraInfluenceForAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivationLogicCameraInfluenceForAbility = matcher;
            }

            return _matcherActivationLogicCameraInfluenceForAbility;
        }
    }

    /// <summary>
    /// Single-index matcher on ActivationRequest. For entities that hold either a request or a
    /// timeout, use AnyOf(ClientMatcher.ActivationRequest, ClientMatcher.ActivationRequestTimeout).
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivationRequest {
        get {
            if (_matcherActivationRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivationRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivationRequest = matcher;
            }

            return _matcherActivationRequest;
        }
    }

    /// <summary>
    /// Matches entities holding ActivationRequestTimeout. It is built lazily and stored in
    /// _matcherActivationRequestTimeout, and the same instance is returned on each later read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivationRequestTimeout {
        get {
            if (_matcherActivationRequestTimeout == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivationRequestTimeout);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivationRequestTimeout = matcher;
            }

            return _matcherActivationRequestTimeout;
        }
    }

    /// <summary>
    /// All-of matcher for ActivationRequestsHistory alone. Note the plural Requests in this name,
    /// which differs from the ActivationRequest matcher above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ActivationRequestsHistory {
        get {
            if (_matcherActivationRequestsHistory == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ActivationRequestsHistory);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActivationRequestsHistory = matcher;
            }

            return _matcherActivationRequestsHistory;
        }
    }

    /// <summary>
    /// Matches any entity holding the Active component. The first read populates _matcherActive,
    /// and subsequent reads skip construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Active {
        get {
            if (_matcherActive == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Active);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActive = matcher;
            }

            return _matcherActive;
        }
    }

    /// <summary>
    /// Single-index matcher on ClientComponentsLookup.Actor. An entity with Actor plus any number
    /// of other components passes.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Actor {
        get {
            if (_matcherActor == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Actor);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherActor = matcher;
            }

            return _matcherActor;
        }
    }

    /// <summary>
    /// Selects entities with AiAbilityTarget. It is cached after the first read, and the name table
    /// attached on creation lets it print the component name.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiAbilityTarget {
        get {
            if (_matcherAiAbilityTarget == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiAbilityTarget);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiAbilityTarget = matcher;
            }

            return _matcherAiAbilityTarget;
        }
    }

    /// <summary>
    /// Matcher for the AiBehaviour index. To require a brain as well, combine it with AiBrain
    /// through AllOf.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiBehaviour {
        get {
            if (_matcherAiBehaviour == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiBehaviour);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiBehaviour = matcher;
            }

            return _matcherAiBehaviour;
        }
    }

    /// <summary>
    /// Matches entities holding AiBrain. It is created once and kept in _matcherAiBrain.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiBrain {
        get {
            if (_matcherAiBrain == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiBrain);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiBrain = matcher;
            }

            return _matcherAiBrain;
        }
    }

    /// <summary>
    /// All-of matcher over AiCheckTime alone. An entity that gains this component starts matching,
    /// and one that loses it stops.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiCheckTime {
        get {
            if (_matcherAiCheckTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiCheckTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiCheckTime = matcher;
            }

            return _matcherAiCheckTime;
        }
    }

    /// <summary>
    /// Selects entities carrying AiLookTarget. It is lazily built and shared by every caller.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiLookTarget {
        get {
            if (_matcherAiLookTarget == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiLookTarget);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiLookTarget = matcher;
            }

            return _matcherAiLookTarget;
        }
    }

    /// <summary>
    /// Single-index matcher for AiNetworkSync. Reads after the first return the stored instance
    /// without allocating.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AiNetworkSync {
        get {
            if (_matcherAiNetworkSync == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AiNetworkSync);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAiNetworkSync = matcher;
            }

            return _matcherAiNetworkSync;
        }
    }

    /// <summary>
    /// Matches entities holding AimBoundingBox, whatever else they carry. It is cached in
    /// _matcherAimBoundingBox.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimBoundingBox {
        get {
            if (_matcherAimBoundingBox == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimBoundingBox);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimBoundingBox = matcher;
            }

            return _matcherAimBoundingBox;
        }
    }

    /// <summary>
    /// All-of matcher over the AimCrosshair index. It is built on first read with the lookup's name
    /// table attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimCrosshair {
        get {
            if (_matcherAimCrosshair == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimCrosshair);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimCrosshair = matcher;
            }

            return _matcherAimCrosshair;
        }
    }

    /// <summary>
    /// Selects entities with AimMultipleTargets. This is a separate index from
    /// WeaponMultipleTargets further down, so the two matchers select independently.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimMultipleTargets {
        get {
            if (_matcherAimMultipleTargets == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimMultipleTargets);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimMultipleTargets = matcher;
            }

            return _matcherAimMultipleTargets;
        }
    }

    /// <summary>
    /// Matcher on the AimPoint index. It does not include AimPointFocused or AimPointProvider; each
    /// of those has its own property.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimPoint {
        get {
            if (_matcherAimPoint == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimPoint);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimPoint = matcher;
            }

            return _matcherAimPoint;
        }
    }

    /// <summary>
    /// Matches entities holding AimPointFocused. It can be combined with AimPoint through AllOf
    /// when both must be present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimPointFocused {
        get {
            if (_matcherAimPointFocused == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimPointFocused);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimPointFocused = matcher;
            }

            return _matcherAimPointFocused;
        }
    }

    /// <summary>
    /// Single-index matcher for AimPointProvider. It is created once and then reused from
    /// _matcherAimPointProvider.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimPointProvider {
        get {
            if (_matcherAimPointProvider == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimPointProvider);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimPointProvider = matcher;
            }

            return _matcherAimPointProvider;
        }
    }

    /// <summary>
    /// Selects entities carrying AimScreenRect. The getter builds the matcher on the first read and
    /// returns the cached one afterwards.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimScreenRect {
        get {
            if (_matcherAimScreenRect == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimScreenRect);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimScreenRect = matcher;
            }

            return _matcherAimScreenRect;
        }
    }

    /// <summary>
    /// All-of matcher over AimTarget. AimTargetLocked has a separate index, so an entity with only
    /// AimTargetLocked does not match here.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimTarget {
        get {
            if (_matcherAimTarget == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimTarget);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimTarget = matcher;
            }

            return _matcherAimTarget;
        }
    }

    /// <summary>
    /// Matches entities holding AimTargetLocked. It is lazily built and cached in
    /// _matcherAimTargetLocked.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimTargetLocked {
        get {
            if (_matcherAimTargetLocked == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimTargetLocked);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimTargetLocked = matcher;
            }

            return _matcherAimTargetLocked;
        }
    }

    /// <summary>
    /// Matcher for the AimToSceneNodeCommand index alone. It is built once with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AimToSceneNodeCommand {
        get {
            if (_matcherAimToSceneNodeCommand == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AimToSceneNodeCommand);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAimToSceneNodeCommand = matcher;
            }

            return _matcherAimToSceneNodeCommand;
        }
    }

    /// <summary>
    /// Selects entities with AnalyticsClient. Later reads return the same shared instance.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AnalyticsClient {
        get {
            if (_matcherAnalyticsClient == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AnalyticsClient);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAnalyticsClient = matcher;
            }

            return _matcherAnalyticsClient;
        }
    }

    /// <summary>
    /// Single-index matcher on AnimatableObject. An entity passes whenever that component is
    /// present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AnimatableObject {
        get {
            if (_matcherAnimatableObject == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AnimatableObject);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAnimatableObject = matcher;
            }

            return _matcherAnimatableObject;
        }
    }

    /// <summary>
    /// Matches entities holding AnimatorStateView. It is independent of
    /// AnimatorStateViewController, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AnimatorStateView {
        get {
            if (_matcherAnimatorStateView == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AnimatorStateView);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAnimatorStateView = matcher;
            }

            return _matcherAnimatorStateView;
        }
    }

    /// <summary>
    /// All-of matcher for AnimatorStateViewController. AllOf(ClientMatcher.AnimatorStateView,
    /// ClientMatcher.AnimatorStateViewController) would require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AnimatorStateViewController {
        get {
            if (_matcherAnimatorStateViewController == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AnimatorStateViewController);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAnimatorStateViewController = matcher;
            }

            return _matcherAnimatorStateViewController;
        }
    }

    /// <summary>
    /// Selects entities carrying AoeDamage. It is cached after construction in _matcherAoeDamage.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AoeDamage {
        get {
            if (_matcherAoeDamage == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AoeDamage);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAoeDamage = matcher;
            }

            return _matcherAoeDamage;
        }
    }

    /// <summary>
    /// Matcher on the AoeHitBounds index. It is created the first time it is read and returned as
    /// is afterwards.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AoeHitBounds {
        get {
            if (_matcherAoeHitBounds == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AoeHitBounds);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAoeHitBounds = matcher;
            }

            return _matcherAoeHitBounds;
        }
    }

    /// <summary>
    /// Matches entities holding AreaChecker. It is built with the lookup's name table so it prints
    /// readably.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AreaChecker {
        get {
            if (_matcherAreaChecker == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AreaChecker);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAreaChecker = matcher;
            }

            return _matcherAreaChecker;
        }
    }

    /// <summary>
    /// Single-index matcher for Asset. Any entity with that component matches, regardless of its
    /// other components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Asset {
        get {
            if (_matcherAsset == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Asset);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAsset = matcher;
            }

            return _matcherAsset;
        }
    }

    /// <summary>
    /// All-of matcher over AttachCamera. It is built once and shared through _matcherAttachCamera.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AttachCamera {
        get {
            if (_matcherAttachCamera == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AttachCamera);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAttachCamera = matcher;
            }

            return _matcherAttachCamera;
        }
    }

    /// <summary>
    /// Selects entities with AutoReplicationApplied. An entity stops matching as soon as that
    /// component is removed.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> AutoReplicationApplied {
        get {
            if (_matcherAutoReplicationApplied == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.AutoReplicationApplied);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherAutoReplicationApplied = matcher;
            }

            return _matcherAutoReplicationApplied;
        }
    }

    /// <summary>
    /// Matcher for BeaconClientState. It is lazily created; the null check keeps construction to
    /// one run in normal use.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BeaconClientState {
        get {
            if (_matcherBeaconClientState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BeaconClientState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBeaconClientState = matcher;
            }

            return _matcherBeaconClientState;
        }
    }

    /// <summary>
    /// Matches entities holding BeaconRushGameSettings. It is cached under
    /// _matcherBeaconRushGameSettings.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BeaconRushGameSettings {
        get {
            if (_matcherBeaconRushGameSettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BeaconRushGameSettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBeaconRushGameSettings = matcher;
            }

            return _matcherBeaconRushGameSettings;
        }
    }

    /// <summary>
    /// Single-index matcher on BigTurretBoss. BigTurretBossState is a separate index with its own
    /// property.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BigTurretBoss {
        get {
            if (_matcherBigTurretBoss == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BigTurretBoss);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBigTurretBoss = matcher;
            }

            return _matcherBigTurretBoss;
        }
    }

    /// <summary>
    /// Selects entities carrying BigTurretBossState. Pair it with BigTurretBoss through AllOf when
    /// both components are required.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BigTurretBossState {
        get {
            if (_matcherBigTurretBossState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BigTurretBossState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBigTurretBossState = matcher;
            }

            return _matcherBigTurretBossState;
        }
    }

    /// <summary>
    /// All-of matcher for BlockAbilityInputOf alone. The other Block...InputOf properties below
    /// each use their own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BlockAbilityInputOf {
        get {
            if (_matcherBlockAbilityInputOf == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BlockAbilityInputOf);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBlockAbilityInputOf = matcher;
            }

            return _matcherBlockAbilityInputOf;
        }
    }

    /// <summary>
    /// Matches entities holding BlockLookInputOf. To select entities blocked for either look or
    /// movement input, use AnyOf with BlockMovementInputOf.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BlockLookInputOf {
        get {
            if (_matcherBlockLookInputOf == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BlockLookInputOf);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBlockLookInputOf = matcher;
            }

            return _matcherBlockLookInputOf;
        }
    }

    /// <summary>
    /// Matcher on BlockMovementInputOf. It is built on first read and reused from then on.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BlockMovementInputOf {
        get {
            if (_matcherBlockMovementInputOf == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BlockMovementInputOf);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBlockMovementInputOf = matcher;
            }

            return _matcherBlockMovementInputOf;
        }
    }

    /// <summary>
    /// Selects entities with BlockWeaponInputOf. It is cached in _matcherBlockWeaponInputOf.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BlockWeaponInputOf {
        get {
            if (_matcherBlockWeaponInputOf == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BlockWeaponInputOf);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBlockWeaponInputOf = matcher;
            }

            return _matcherBlockWeaponInputOf;
        }
    }

    /// <summary>
    /// Single-index matcher for BlockedMapArea. Note the word order, which differs from the
    /// Block...InputOf names above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BlockedMapArea {
        get {
            if (_matcherBlockedMapArea == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BlockedMapArea);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBlockedMapArea = matcher;
            }

            return _matcherBlockedMapArea;
        }
    }

    /// <summary>
    /// Matches entities holding BodyRotation. It is lazily built with the lookup's names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BodyRotation {
        get {
            if (_matcherBodyRotation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BodyRotation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBodyRotation = matcher;
            }

            return _matcherBodyRotation;
        }
    }

    /// <summary>
    /// All-of matcher over the BoolField index. It sits alongside FloatField, IntField,
    /// StringField, UintField, Vector2Field and Vector3Field, each with its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BoolField {
        get {
            if (_matcherBoolField == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BoolField);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBoolField = matcher;
            }

            return _matcherBoolField;
        }
    }

    /// <summary>
    /// Selects entities carrying BossActivationClient. It is created once and then returned from
    /// _matcherBossActivationClient.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossActivationClient {
        get {
            if (_matcherBossActivationClient == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossActivationClient);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossActivationClient = matcher;
            }

            return _matcherBossActivationClient;
        }
    }

    /// <summary>
    /// Matcher for BossActive. An entity with BossActive and BossHudVisible passes, while one with
    /// only BossHudVisible fails.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossActive {
        get {
            if (_matcherBossActive == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossActive);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossActive = matcher;
            }

            return _matcherBossActive;
        }
    }

    /// <summary>
    /// Matches entities holding BossDeathCleanUp. It is built on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossDeathCleanUp {
        get {
            if (_matcherBossDeathCleanUp == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossDeathCleanUp);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossDeathCleanUp = matcher;
            }

            return _matcherBossDeathCleanUp;
        }
    }

    /// <summary>
    /// Single-index matcher on BossDeathClientState. It is independent of BossDeathCleanUp; either,
    /// both or neither may be present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossDeathClientState {
        get {
            if (_matcherBossDeathClientState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossDeathClientState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossDeathClientState = matcher;
            }

            return _matcherBossDeathClientState;
        }
    }

    /// <summary>
    /// Selects entities with BossHudVisible. It is cached after the first read in
    /// _matcherBossHudVisible.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossHudVisible {
        get {
            if (_matcherBossHudVisible == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossHudVisible);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossHudVisible = matcher;
            }

            return _matcherBossHudVisible;
        }
    }

    /// <summary>
    /// All-of matcher for BossTargetingEnabled. It is created with names attached and shared by all
    /// callers.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> BossTargetingEnabled {
        get {
            if (_matcherBossTargetingEnabled == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.BossTargetingEnabled);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBossTargetingEnabled = matcher;
            }

            return _matcherBossTargetingEnabled;
        }
    }

    /// <summary>
    /// Matches entities holding Bot. It can be combined with Character through AllOf to require
    /// both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Bot {
        get {
            if (_matcherBot == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Bot);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherBot = matcher;
            }

            return _matcherBot;
        }
    }

    /// <summary>
    /// Matcher on the Camera index. CameraInfluence, CameraInfluenceLifeTime and CameraTarget are
    /// separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Camera {
        get {
            if (_matcherCamera == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Camera);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCamera = matcher;
            }

            return _matcherCamera;
        }
    }

    /// <summary>
    /// Selects entities carrying CameraInfluence. It is lazily built and cached in
    /// _matcherCameraInfluence.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CameraInfluence {
        get {
            if (_matcherCameraInfluence == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CameraInfluence);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCameraInfluence = matcher;
            }

            return _matcherCameraInfluence;
        }
    }

    /// <summary>
    /// Single-index matcher for CameraInfluenceLifeTime. LifeTime further down is a different
    /// index, so this does not select entities that have only LifeTime.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CameraInfluenceLifeTime {
        get {
            if (_matcherCameraInfluenceLifeTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CameraInfluenceLifeTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCameraInfluenceLifeTime = matcher;
            }

            return _matcherCameraInfluenceLifeTime;
        }
    }

    /// <summary>
    /// Matches entities holding CameraTarget. It is built once and returned unchanged on later
    /// reads.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CameraTarget {
        get {
            if (_matcherCameraTarget == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CameraTarget);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCameraTarget = matcher;
            }

            return _matcherCameraTarget;
        }
    }

    /// <summary>
    /// All-of matcher over CanBeAttackedByAlly. An entity passes whenever that component is
    /// present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CanBeAttackedByAlly {
        get {
            if (_matcherCanBeAttackedByAlly == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CanBeAttackedByAlly);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCanBeAttackedByAlly = matcher;
            }

            return _matcherCanBeAttackedByAlly;
        }
    }

    /// <summary>
    /// Selects entities with CharacterAbilityIndex. Despite the shared prefix, it does not require
    /// the Character component.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CharacterAbilityIndex {
        get {
            if (_matcherCharacterAbilityIndex == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CharacterAbilityIndex);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCharacterAbilityIndex = matcher;
            }

            return _matcherCharacterAbilityIndex;
        }
    }

    /// <summary>
    /// Matcher for the Character index alone. An entity holding only CharacterSlotNumber or
    /// CharacterAbilityIndex does not match.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Character {
        get {
            if (_matcherCharacter == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Character);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCharacter = matcher;
            }

            return _matcherCharacter;
        }
    }

    /// <summary>
    /// Matches entities holding CharacterSlotNumber. It is cached in _matcherCharacterSlotNumber
    /// after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CharacterSlotNumber {
        get {
            if (_matcherCharacterSlotNumber == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CharacterSlotNumber);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCharacterSlotNumber = matcher;
            }

            return _matcherCharacterSlotNumber;
        }
    }

    /// <summary>
    /// Single-index matcher on ClientCreateInfo. It is built lazily with the lookup's name table.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientCreateInfo {
        get {
            if (_matcherClientCreateInfo == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientCreateInfo);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientCreateInfo = matcher;
            }

            return _matcherClientCreateInfo;
        }
    }

    /// <summary>
    /// Selects entities carrying ClientExtrapolation. It is independent of ClientInterpolation; an
    /// entity may hold both and then matches both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientExtrapolation {
        get {
            if (_matcherClientExtrapolation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientExtrapolation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientExtrapolation = matcher;
            }

            return _matcherClientExtrapolation;
        }
    }

    /// <summary>
    /// All-of matcher for ClientGhost. It is created the first time it is read and then reused.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientGhost {
        get {
            if (_matcherClientGhost == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientGhost);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientGhost = matcher;
            }

            return _matcherClientGhost;
        }
    }

    /// <summary>
    /// Matches entities holding ClientHankAbilityInitRequest. It is stored under a field of the
    /// same name.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientHankAbilityInitRequest {
        get {
            if (_matcherClientHankAbilityInitRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientHankAbilityInitRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientHankAbilityInitRequest = matcher;
            }

            return _matcherClientHankAbilityInitRequest;
        }
    }

    /// <summary>
    /// Matcher on ClientInterpolation. To catch entities with either this component or
    /// ClientExtrapolation, use AnyOf with both properties.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientInterpolation {
        get {
            if (_matcherClientInterpolation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientInterpolation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientInterpolation = matcher;
            }

            return _matcherClientInterpolation;
        }
    }

    /// <summary>
    /// Selects entities with ClientInvisibilityAbilityRequest. It is separate from
    /// InvisibilityAbility and Invisible, each of which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientInvisibilityAbilityRequest {
        get {
            if (_matcherClientInvisibilityAbilityRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientInvisibilityAbilityRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientInvisibilityAbilityRequest = matcher;
            }

            return _matcherClientInvisibilityAbilityRequest;
        }
    }

    /// <summary>
    /// Single-index matcher for ClientLeaperInitAbilityRequest. It is lazily created and then
    /// shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientLeaperInitAbilityRequest {
        get {
            if (_matcherClientLeaperInitAbilityRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientLeaperInitAbilityRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientLeaperInitAbilityRequest = matcher;
            }

            return _matcherClientLeaperInitAbilityRequest;
        }
    }

    /// <summary>
    /// Matches entities holding ClientOnlyAbility. It can be narrowed with
    /// AllOf(ClientMatcher.Ability, ClientMatcher.ClientOnlyAbility) when both components are
    /// required.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientOnlyAbility {
        get {
            if (_matcherClientOnlyAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientOnlyAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientOnlyAbility = matcher;
            }

            return _matcherClientOnlyAbility;
        }
    }

    /// <summary>
    /// All-of matcher over ClientPuskarAbilitySpawnRequest. It is built once and cached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientPuskarAbilitySpawnRequest {
        get {
            if (_matcherClientPuskarAbilitySpawnRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientPuskarAbilitySpawnRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientPuskarAbilitySpawnRequest = matcher;
            }

            return _matcherClientPuskarAbilitySpawnRequest;
        }
    }

    /// <summary>
    /// Selects entities carrying ClientRemoteTime. Later reads return the instance held in
    /// _matcherClientRemoteTime.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientRemoteTime {
        get {
            if (_matcherClientRemoteTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientRemoteTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientRemoteTime = matcher;
            }

            return _matcherClientRemoteTime;
        }
    }

    /// <summary>
    /// Matcher for ClientTransportModeInitAbilityRequest alone. It is independent of
    /// TransportModeAbility further down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientTransportModeInitAbilityRequest {
        get {
            if (_matcherClientTransportModeInitAbilityRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientTransportModeInitAbilityRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientTransportModeInitAbilityRequest = matcher;
            }

            return _matcherClientTransportModeInitAbilityRequest;
        }
    }

    /// <summary>
    /// Matches entities holding ClientWeaponEvents. It is created on first read with names
    /// attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ClientWeaponEvents {
        get {
            if (_matcherClientWeaponEvents == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ClientWeaponEvents);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherClientWeaponEvents = matcher;
            }

            return _matcherClientWeaponEvents;
        }
    }

    /// <summary>
    /// Single-index matcher on ContestZoneScore. ContestZoneState, which follows, uses another
    /// index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ContestZoneScore {
        get {
            if (_matcherContestZoneScore == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ContestZoneScore);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherContestZoneScore = matcher;
            }

            return _matcherContestZoneScore;
        }
    }

    /// <summary>
    /// Selects entities with ContestZoneState. AllOf with ContestZoneScore would require both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ContestZoneState {
        get {
            if (_matcherContestZoneState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ContestZoneState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherContestZoneState = matcher;
            }

            return _matcherContestZoneState;
        }
    }

    /// <summary>
    /// All-of matcher for ControlledCharacterStateRole. It is one of several ...StateRole
    /// properties, each over its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ControlledCharacterStateRole {
        get {
            if (_matcherControlledCharacterStateRole == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ControlledCharacterStateRole);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherControlledCharacterStateRole = matcher;
            }

            return _matcherControlledCharacterStateRole;
        }
    }

    /// <summary>
    /// Matches entities holding CooldownDescription. The Simple, Multiple and Toggle cooldown
    /// descriptions below are separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> CooldownDescription {
        get {
            if (_matcherCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.CooldownDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherCooldownDescription = matcher;
            }

            return _matcherCooldownDescription;
        }
    }

    /// <summary>
    /// Matcher on the DamageAbsorber index. It is built lazily and cached in
    /// _matcherDamageAbsorber.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DamageAbsorber {
        get {
            if (_matcherDamageAbsorber == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DamageAbsorber);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamageAbsorber = matcher;
            }

            return _matcherDamageAbsorber;
        }
    }

    /// <summary>
    /// Selects entities carrying Damage. Entities with only AoeDamage do not match, because that is
    /// a different index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Damage {
        get {
            if (_matcherDamage == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Damage);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamage = matcher;
            }

            return _matcherDamage;
        }
    }

    /// <summary>
    /// Single-index matcher for DamageZoneDescription. It is created once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DamageZoneDescription {
        get {
            if (_matcherDamageZoneDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DamageZoneDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamageZoneDescription = matcher;
            }

            return _matcherDamageZoneDescription;
        }
    }

    /// <summary>
    /// Matches entities holding DamageZoneGenerator. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DamageZoneGenerator {
        get {
            if (_matcherDamageZoneGenerator == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DamageZoneGenerator);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamageZoneGenerator = matcher;
            }

            return _matcherDamageZoneGenerator;
        }
    }

    /// <summary>
    /// All-of matcher over DamageZoneGroupRef. It is separate from DamageZoneGroupsMap, which
    /// follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DamageZoneGroupRef {
        get {
            if (_matcherDamageZoneGroupRef == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DamageZoneGroupRef);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamageZoneGroupRef = matcher;
            }

            return _matcherDamageZoneGroupRef;
        }
    }

    /// <summary>
    /// Selects entities with DamageZoneGroupsMap. It is lazily built with the lookup's name table
    /// attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DamageZoneGroupsMap {
        get {
            if (_matcherDamageZoneGroupsMap == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DamageZoneGroupsMap);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDamageZoneGroupsMap = matcher;
            }

            return _matcherDamageZoneGroupsMap;
        }
    }

    /// <summary>
    /// Matcher for DeactivatedInThisFrame. To react to either transition in the same frame, combine
    /// it with ActivatedInThisFrame through AnyOf.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DeactivatedInThisFrame {
        get {
            if (_matcherDeactivatedInThisFrame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DeactivatedInThisFrame);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDeactivatedInThisFrame = matcher;
            }

            return _matcherDeactivatedInThisFrame;
        }
    }

    /// <summary>
    /// Matches entities holding Dead. For example, AllOf(ClientMatcher.Character,
    /// ClientMatcher.Dead) narrows the selection to entities that have both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Dead {
        get {
            if (_matcherDead == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Dead);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDead = matcher;
            }

            return _matcherDead;
        }
    }

    /// <summary>
    /// Single-index matcher on DeathExplosion. Explosion is a different index and has its own
    /// property.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DeathExplosion {
        get {
            if (_matcherDeathExplosion == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DeathExplosion);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDeathExplosion = matcher;
            }

            return _matcherDeathExplosion;
        }
    }

    /// <summary>
    /// Selects entities carrying DeprecateHitPrediction. It is built on first read and returned
    /// from _matcherDeprecateHitPrediction afterwards.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DeprecateHitPrediction {
        get {
            if (_matcherDeprecateHitPrediction == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DeprecateHitPrediction);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDeprecateHitPrediction = matcher;
            }

            return _matcherDeprecateHitPrediction;
        }
    }

    /// <summary>
    /// All-of matcher for the Destroy index. Any entity holding it matches, whatever else it has.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Destroy {
        get {
            if (_matcherDestroy == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Destroy);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDestroy = matcher;
            }

            return _matcherDestroy;
        }
    }

    /// <summary>
    /// Matches entities holding Direction. It is lazily created and then shared by every caller.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Direction {
        get {
            if (_matcherDirection == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Direction);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDirection = matcher;
            }

            return _matcherDirection;
        }
    }

    /// <summary>
    /// Matcher on Disable. It is independent of DisabledWeapon and DisableRemoveViewWithParent,
    /// which follow.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Disable {
        get {
            if (_matcherDisable == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Disable);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDisable = matcher;
            }

            return _matcherDisable;
        }
    }

    /// <summary>
    /// Selects entities with DisableRemoveViewWithParent. Parent is a separate index, so this
    /// matcher does not require it.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DisableRemoveViewWithParent {
        get {
            if (_matcherDisableRemoveViewWithParent == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DisableRemoveViewWithParent);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDisableRemoveViewWithParent = matcher;
            }

            return _matcherDisableRemoveViewWithParent;
        }
    }

    /// <summary>
    /// Single-index matcher for DisabledWeapon. AllOf(ClientMatcher.Weapon,
    /// ClientMatcher.DisabledWeapon) would require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DisabledWeapon {
        get {
            if (_matcherDisabledWeapon == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DisabledWeapon);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDisabledWeapon = matcher;
            }

            return _matcherDisabledWeapon;
        }
    }

    /// <summary>
    /// Matches entities holding DistanceLifecycle. It is cached in _matcherDistanceLifecycle.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DistanceLifecycle {
        get {
            if (_matcherDistanceLifecycle == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DistanceLifecycle);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDistanceLifecycle = matcher;
            }

            return _matcherDistanceLifecycle;
        }
    }

    /// <summary>
    /// All-of matcher over DotEffectOnDamageTrigger. Its Description counterpart, which follows, is
    /// a separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DotEffectOnDamageTrigger {
        get {
            if (_matcherDotEffectOnDamageTrigger == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DotEffectOnDamageTrigger);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDotEffectOnDamageTrigger = matcher;
            }

            return _matcherDotEffectOnDamageTrigger;
        }
    }

    /// <summary>
    /// Selects entities carrying DotEffectOnDamageTriggerDescription. It is built once with names
    /// attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DotEffectOnDamageTriggerDescription {
        get {
            if (_matcherDotEffectOnDamageTriggerDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DotEffectOnDamageTriggerDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDotEffectOnDamageTriggerDescription = matcher;
            }

            return _matcherDotEffectOnDamageTriggerDescription;
        }
    }

    /// <summary>
    /// Matcher for DotEffectSettings. It is lazily built and reused on every later read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DotEffectSettings {
        get {
            if (_matcherDotEffectSettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DotEffectSettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDotEffectSettings = matcher;
            }

            return _matcherDotEffectSettings;
        }
    }

    /// <summary>
    /// Matches entities holding DropItemAbilityActivationParameters. The Turret variant further on
    /// has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItemAbilityActivationParameters {
        get {
            if (_matcherDropItemAbilityActivationParameters == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItemAbilityActivationParameters);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItemAbilityActivationParameters = matcher;
            }

            return _matcherDropItemAbilityActivationParameters;
        }
    }

    /// <summary>
    /// Single-index matcher on DropItem. It does not require DropItemSpawnPosition or the other
    /// DropItem... components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItem {
        get {
            if (_matcherDropItem == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItem);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItem = matcher;
            }

            return _matcherDropItem;
        }
    }

    /// <summary>
    /// Selects entities with DropItemSpawnPosition. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItemSpawnPosition {
        get {
            if (_matcherDropItemSpawnPosition == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItemSpawnPosition);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItemSpawnPosition = matcher;
            }

            return _matcherDropItemSpawnPosition;
        }
    }

    /// <summary>
    /// All-of matcher for DropItemTurretAbilityActivationParameters. It is created once and stored
    /// under the matching field.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItemTurretAbilityActivationParameters {
        get {
            if (_matcherDropItemTurretAbilityActivationParameters == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItemTurretAbilityActivationParameters);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItemTurretAbilityActivationParameters = matcher;
            }

            return _matcherDropItemTurretAbilityActivationParameters;
        }
    }

    /// <summary>
    /// Matches entities holding DropItemTurretAbilitySettings. It is separate from
    /// DropItemWallShieldAbilitySettings, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItemTurretAbilitySettings {
        get {
            if (_matcherDropItemTurretAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItemTurretAbilitySettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItemTurretAbilitySettings = matcher;
            }

            return _matcherDropItemTurretAbilitySettings;
        }
    }

    /// <summary>
    /// Matcher on DropItemWallShieldAbilitySettings. It is built lazily with the lookup's name
    /// table.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropItemWallShieldAbilitySettings {
        get {
            if (_matcherDropItemWallShieldAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropItemWallShieldAbilitySettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropItemWallShieldAbilitySettings = matcher;
            }

            return _matcherDropItemWallShieldAbilitySettings;
        }
    }

    /// <summary>
    /// Selects entities carrying DropTeam. DropTeamMember and DropTeamSlot each have their own
    /// index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropTeam {
        get {
            if (_matcherDropTeam == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropTeam);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropTeam = matcher;
            }

            return _matcherDropTeam;
        }
    }

    /// <summary>
    /// Single-index matcher for DropTeamMember. It is returned from _matcherDropTeamMember after
    /// the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropTeamMember {
        get {
            if (_matcherDropTeamMember == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropTeamMember);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropTeamMember = matcher;
            }

            return _matcherDropTeamMember;
        }
    }

    /// <summary>
    /// Matches entities holding DropTeamSlot. AllOf with DropTeamMember would require both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DropTeamSlot {
        get {
            if (_matcherDropTeamSlot == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DropTeamSlot);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDropTeamSlot = matcher;
            }

            return _matcherDropTeamSlot;
        }
    }

    /// <summary>
    /// All-of matcher over DynamicEnvironment. The Link, ObjectTime and ViewLink variants are
    /// separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DynamicEnvironment {
        get {
            if (_matcherDynamicEnvironment == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DynamicEnvironment);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDynamicEnvironment = matcher;
            }

            return _matcherDynamicEnvironment;
        }
    }

    /// <summary>
    /// Selects entities with DynamicEnvironmentLink. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DynamicEnvironmentLink {
        get {
            if (_matcherDynamicEnvironmentLink == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DynamicEnvironmentLink);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDynamicEnvironmentLink = matcher;
            }

            return _matcherDynamicEnvironmentLink;
        }
    }

    /// <summary>
    /// Matcher for DynamicEnvironmentObjectTime. It is created once on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DynamicEnvironmentObjectTime {
        get {
            if (_matcherDynamicEnvironmentObjectTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DynamicEnvironmentObjectTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDynamicEnvironmentObjectTime = matcher;
            }

            return _matcherDynamicEnvironmentObjectTime;
        }
    }

    /// <summary>
    /// Matches entities holding DynamicEnvironmentViewLink. It is independent of
    /// DynamicEnvironmentLink; an entity may have either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> DynamicEnvironmentViewLink {
        get {
            if (_matcherDynamicEnvironmentViewLink == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.DynamicEnvironmentViewLink);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherDynamicEnvironmentViewLink = matcher;
            }

            return _matcherDynamicEnvironmentViewLink;
        }
    }

    /// <summary>
    /// Single-index matcher on EdgeFall. It is cached in _matcherEdgeFall.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EdgeFall {
        get {
            if (_matcherEdgeFall == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EdgeFall);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEdgeFall = matcher;
            }

            return _matcherEdgeFall;
        }
    }

    /// <summary>
    /// Selects entities carrying EffectAsParticleSpawnRequest. It is built with names attached the
    /// first time it is read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EffectAsParticleSpawnRequest {
        get {
            if (_matcherEffectAsParticleSpawnRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EffectAsParticleSpawnRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEffectAsParticleSpawnRequest = matcher;
            }

            return _matcherEffectAsParticleSpawnRequest;
        }
    }

    /// <summary>
    /// All-of matcher for EffectId. Use AllOf with EffectState when both components must be
    /// present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EffectId {
        get {
            if (_matcherEffectId == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EffectId);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEffectId = matcher;
            }

            return _matcherEffectId;
        }
    }

    /// <summary>
    /// Matches entities holding EffectState. It is stored once and returned on every later read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EffectState {
        get {
            if (_matcherEffectState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EffectState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEffectState = matcher;
            }

            return _matcherEffectState;
        }
    }

    /// <summary>
    /// Matcher on EndAbilityWatcher. Any entity holding that component matches.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EndAbilityWatcher {
        get {
            if (_matcherEndAbilityWatcher == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EndAbilityWatcher);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEndAbilityWatcher = matcher;
            }

            return _matcherEndAbilityWatcher;
        }
    }

    /// <summary>
    /// Selects entities with EntityIdentity. It is lazily created in _matcherEntityIdentity.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> EntityIdentity {
        get {
            if (_matcherEntityIdentity == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.EntityIdentity);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherEntityIdentity = matcher;
            }

            return _matcherEntityIdentity;
        }
    }

    /// <summary>
    /// Single-index matcher for Explosion. Entities holding only DeathExplosion do not match.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Explosion {
        get {
            if (_matcherExplosion == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Explosion);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherExplosion = matcher;
            }

            return _matcherExplosion;
        }
    }

    /// <summary>
    /// Matches entities holding Faction. It is separate from Team further down, which uses its own
    /// index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Faction {
        get {
            if (_matcherFaction == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Faction);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherFaction = matcher;
            }

            return _matcherFaction;
        }
    }

    /// <summary>
    /// All-of matcher over FloatField. It is built once and shared across all callers.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> FloatField {
        get {
            if (_matcherFloatField == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.FloatField);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherFloatField = matcher;
            }

            return _matcherFloatField;
        }
    }

    /// <summary>
    /// Selects entities carrying Following. It is cached after the first construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Following {
        get {
            if (_matcherFollowing == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Following);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherFollowing = matcher;
            }

            return _matcherFollowing;
        }
    }

    /// <summary>
    /// Matcher for Forward. It is independent of Direction and ViewDirection, each of which has its
    /// own property.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Forward {
        get {
            if (_matcherForward == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Forward);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherForward = matcher;
            }

            return _matcherForward;
        }
    }

    /// <summary>
    /// Matches entities holding FreeCameraStateRole. It is created lazily with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> FreeCameraStateRole {
        get {
            if (_matcherFreeCameraStateRole == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.FreeCameraStateRole);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherFreeCameraStateRole = matcher;
            }

            return _matcherFreeCameraStateRole;
        }
    }

    /// <summary>
    /// Single-index matcher on FriendlyFire. It is unrelated, as a matcher, to CanBeAttackedByAlly;
    /// each uses its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> FriendlyFire {
        get {
            if (_matcherFriendlyFire == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.FriendlyFire);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherFriendlyFire = matcher;
            }

            return _matcherFriendlyFire;
        }
    }

    /// <summary>
    /// Selects entities with Game. GameState is a separate index and is not required here.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Game {
        get {
            if (_matcherGame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Game);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherGame = matcher;
            }

            return _matcherGame;
        }
    }

    /// <summary>
    /// All-of matcher for GameState. It is built on first read and reused afterwards.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> GameState {
        get {
            if (_matcherGameState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.GameState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherGameState = matcher;
            }

            return _matcherGameState;
        }
    }

    /// <summary>
    /// Matches entities holding Gravity. It is cached in _matcherGravity.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Gravity {
        get {
            if (_matcherGravity == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Gravity);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherGravity = matcher;
            }

            return _matcherGravity;
        }
    }

    /// <summary>
    /// Matcher on GroundChecker. Grounded and NearTheGround are separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> GroundChecker {
        get {
            if (_matcherGroundChecker == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.GroundChecker);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherGroundChecker = matcher;
            }

            return _matcherGroundChecker;
        }
    }

    /// <summary>
    /// Selects entities carrying Grounded. AllOf(ClientMatcher.GroundChecker,
    /// ClientMatcher.Grounded) requires both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Grounded {
        get {
            if (_matcherGrounded == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Grounded);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherGrounded = matcher;
            }

            return _matcherGrounded;
        }
    }

    /// <summary>
    /// Single-index matcher for HankAbility. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HankAbility {
        get {
            if (_matcherHankAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HankAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHankAbility = matcher;
            }

            return _matcherHankAbility;
        }
    }

    /// <summary>
    /// Matches entities holding HankPreparingState. It is independent of HankAbility; an entity may
    /// have either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HankPreparingState {
        get {
            if (_matcherHankPreparingState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HankPreparingState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHankPreparingState = matcher;
            }

            return _matcherHankPreparingState;
        }
    }

    /// <summary>
    /// All-of matcher over Health. MaxHealth further down is a different index, so this does not
    /// require it.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Health {
        get {
            if (_matcherHealth == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Health);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHealth = matcher;
            }

            return _matcherHealth;
        }
    }

    /// <summary>
    /// Selects entities with HealthRegenerationActivateBorder. It is separate from
    /// UseHealthRegenerationActivateBorder near the end of the class.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HealthRegenerationActivateBorder {
        get {
            if (_matcherHealthRegenerationActivateBorder == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HealthRegenerationActivateBorder);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHealthRegenerationActivateBorder = matcher;
            }

            return _matcherHealthRegenerationActivateBorder;
        }
    }

    /// <summary>
    /// Matcher for HealthRegeneration. It does not include the Border or PassiveAbility variants,
    /// which have their own indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HealthRegeneration {
        get {
            if (_matcherHealthRegeneration == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HealthRegeneration);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHealthRegeneration = matcher;
            }

            return _matcherHealthRegeneration;
        }
    }

    /// <summary>
    /// Matches entities holding HealthRegenerationPassiveAbility. It is cached after the first
    /// read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HealthRegenerationPassiveAbility {
        get {
            if (_matcherHealthRegenerationPassiveAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HealthRegenerationPassiveAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHealthRegenerationPassiveAbility = matcher;
            }

            return _matcherHealthRegenerationPassiveAbility;
        }
    }

    /// <summary>
    /// Single-index matcher on HealthRegenerationStartBorder. It is created once with names
    /// attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HealthRegenerationStartBorder {
        get {
            if (_matcherHealthRegenerationStartBorder == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HealthRegenerationStartBorder);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHealthRegenerationStartBorder = matcher;
            }

            return _matcherHealthRegenerationStartBorder;
        }
    }

    /// <summary>
    /// Selects entities carrying HitAction. Hit, HitDescription and the other Hit... components are
    /// separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitAction {
        get {
            if (_matcherHitAction == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitAction);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitAction = matcher;
            }

            return _matcherHitAction;
        }
    }

    /// <summary>
    /// All-of matcher for the Hit index alone. An entity with Hit and HitVfx passes; one with only
    /// HitVfx fails.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Hit {
        get {
            if (_matcherHit == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Hit);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHit = matcher;
            }

            return _matcherHit;
        }
    }

    /// <summary>
    /// Matches entities holding HitDescription. It is lazily built in _matcherHitDescription.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitDescription {
        get {
            if (_matcherHitDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitDescription = matcher;
            }

            return _matcherHitDescription;
        }
    }

    /// <summary>
    /// Matcher on HitHistory. It is built once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitHistory {
        get {
            if (_matcherHitHistory == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitHistory);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitHistory = matcher;
            }

            return _matcherHitHistory;
        }
    }

    /// <summary>
    /// Selects entities with HitResolver. It is returned from its cache on every read after the
    /// first.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitResolver {
        get {
            if (_matcherHitResolver == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitResolver);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitResolver = matcher;
            }

            return _matcherHitResolver;
        }
    }

    /// <summary>
    /// Single-index matcher for HitVfx. It is independent of Vfx and VfxRequest further down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitVfx {
        get {
            if (_matcherHitVfx == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitVfx);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitVfx = matcher;
            }

            return _matcherHitVfx;
        }
    }

    /// <summary>
    /// Matches entities holding HitVisualizer. It is created on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitVisualizer {
        get {
            if (_matcherHitVisualizer == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitVisualizer);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitVisualizer = matcher;
            }

            return _matcherHitVisualizer;
        }
    }

    /// <summary>
    /// All-of matcher over HitsAccumulator. Note the plural Hits in this name, which differs from
    /// Hit above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HitsAccumulator {
        get {
            if (_matcherHitsAccumulator == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HitsAccumulator);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHitsAccumulator = matcher;
            }

            return _matcherHitsAccumulator;
        }
    }

    /// <summary>
    /// Selects entities carrying HudCommonHpBar. The two shield bar variants that follow have their
    /// own indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HudCommonHpBar {
        get {
            if (_matcherHudCommonHpBar == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HudCommonHpBar);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHudCommonHpBar = matcher;
            }

            return _matcherHudCommonHpBar;
        }
    }

    /// <summary>
    /// Matcher for HudHpWithShieldBar. To select entities holding any of the HUD bars, use AnyOf
    /// with HudCommonHpBar and HudShieldHpBar.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HudHpWithShieldBar {
        get {
            if (_matcherHudHpWithShieldBar == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HudHpWithShieldBar);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHudHpWithShieldBar = matcher;
            }

            return _matcherHudHpWithShieldBar;
        }
    }

    /// <summary>
    /// Matches entities holding HudShieldHpBar. It is cached in _matcherHudShieldHpBar.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> HudShieldHpBar {
        get {
            if (_matcherHudShieldHpBar == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.HudShieldHpBar);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherHudShieldHpBar = matcher;
            }

            return _matcherHudShieldHpBar;
        }
    }

    /// <summary>
    /// Single-index matcher on ImmediatelyUpdateRequested. It is built lazily with the lookup's
    /// names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ImmediatelyUpdateRequested {
        get {
            if (_matcherImmediatelyUpdateRequested == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ImmediatelyUpdateRequested);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherImmediatelyUpdateRequested = matcher;
            }

            return _matcherImmediatelyUpdateRequested;
        }
    }

    /// <summary>
    /// Selects entities with Input. An entity passes whenever that component is present.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Input {
        get {
            if (_matcherInput == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Input);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherInput = matcher;
            }

            return _matcherInput;
        }
    }

    /// <summary>
    /// All-of matcher for IntField. It is separate from ListOfInt, which holds another index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> IntField {
        get {
            if (_matcherIntField == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.IntField);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherIntField = matcher;
            }

            return _matcherIntField;
        }
    }

    /// <summary>
    /// Matches entities holding InvisibilityAbility. Invisible, which follows, is a distinct index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> InvisibilityAbility {
        get {
            if (_matcherInvisibilityAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.InvisibilityAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherInvisibilityAbility = matcher;
            }

            return _matcherInvisibilityAbility;
        }
    }

    /// <summary>
    /// Matcher on Invisible. AllOf with Character would restrict it to entities that also hold
    /// Character.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Invisible {
        get {
            if (_matcherInvisible == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Invisible);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherInvisible = matcher;
            }

            return _matcherInvisible;
        }
    }

    /// <summary>
    /// Selects entities carrying ItemSpawner. It is created once and reused.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ItemSpawner {
        get {
            if (_matcherItemSpawner == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ItemSpawner);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherItemSpawner = matcher;
            }

            return _matcherItemSpawner;
        }
    }

    /// <summary>
    /// Single-index matcher for JumpAbilityState. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> JumpAbilityState {
        get {
            if (_matcherJumpAbilityState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.JumpAbilityState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherJumpAbilityState = matcher;
            }

            return _matcherJumpAbilityState;
        }
    }

    /// <summary>
    /// Matches entities holding LastKnownServerState. It is independent of ServerStateReceived
    /// further down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LastKnownServerState {
        get {
            if (_matcherLastKnownServerState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LastKnownServerState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLastKnownServerState = matcher;
            }

            return _matcherLastKnownServerState;
        }
    }

    /// <summary>
    /// All-of matcher over LastPosition. Position has its own index, so this does not require it.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LastPosition {
        get {
            if (_matcherLastPosition == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LastPosition);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLastPosition = matcher;
            }

            return _matcherLastPosition;
        }
    }

    /// <summary>
    /// Selects entities with LastSpawnedCharacter. It is separate from SpawnedCharacter, which uses
    /// another index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LastSpawnedCharacter {
        get {
            if (_matcherLastSpawnedCharacter == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LastSpawnedCharacter);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLastSpawnedCharacter = matcher;
            }

            return _matcherLastSpawnedCharacter;
        }
    }

    /// <summary>
    /// Matcher for LeaperAbility. The Leaper... state and track components below each have their
    /// own property.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperAbility {
        get {
            if (_matcherLeaperAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperAbility = matcher;
            }

            return _matcherLeaperAbility;
        }
    }

    /// <summary>
    /// Matches entities holding LeaperAbilityStopped. It is lazily built in
    /// _matcherLeaperAbilityStopped.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperAbilityStopped {
        get {
            if (_matcherLeaperAbilityStopped == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperAbilityStopped);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperAbilityStopped = matcher;
            }

            return _matcherLeaperAbilityStopped;
        }
    }

    /// <summary>
    /// Single-index matcher on LeaperAimingState. It can be combined with LeaperJumpState through
    /// AnyOf to catch either state.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperAimingState {
        get {
            if (_matcherLeaperAimingState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperAimingState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperAimingState = matcher;
            }

            return _matcherLeaperAimingState;
        }
    }

    /// <summary>
    /// Selects entities carrying LeaperGuidelineTarget. It is independent of AbilityGuideline,
    /// which is a separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperGuidelineTarget {
        get {
            if (_matcherLeaperGuidelineTarget == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperGuidelineTarget);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperGuidelineTarget = matcher;
            }

            return _matcherLeaperGuidelineTarget;
        }
    }

    /// <summary>
    /// All-of matcher for LeaperJumpState. It is created once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperJumpState {
        get {
            if (_matcherLeaperJumpState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperJumpState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperJumpState = matcher;
            }

            return _matcherLeaperJumpState;
        }
    }

    /// <summary>
    /// Matches entities holding LeaperRemoteTrack. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaperRemoteTrack {
        get {
            if (_matcherLeaperRemoteTrack == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaperRemoteTrack);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaperRemoteTrack = matcher;
            }

            return _matcherLeaperRemoteTrack;
        }
    }

    /// <summary>
    /// Matcher on LeaveGameRequest. Any entity holding it matches, whatever else it carries.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LeaveGameRequest {
        get {
            if (_matcherLeaveGameRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LeaveGameRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLeaveGameRequest = matcher;
            }

            return _matcherLeaveGameRequest;
        }
    }

    /// <summary>
    /// Selects entities with LifeTime. It is separate from CameraInfluenceLifeTime and
    /// ProjectileLifecycle.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LifeTime {
        get {
            if (_matcherLifeTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LifeTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLifeTime = matcher;
            }

            return _matcherLifeTime;
        }
    }

    /// <summary>
    /// Single-index matcher for ListOfFloat. It is one of four ListOf... properties, each over its
    /// own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ListOfFloat {
        get {
            if (_matcherListOfFloat == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ListOfFloat);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherListOfFloat = matcher;
            }

            return _matcherListOfFloat;
        }
    }

    /// <summary>
    /// Matches entities holding ListOfInt. It is lazily built with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ListOfInt {
        get {
            if (_matcherListOfInt == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ListOfInt);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherListOfInt = matcher;
            }

            return _matcherListOfInt;
        }
    }

    /// <summary>
    /// All-of matcher over ListOfStrings. Note the plural Strings, whereas the other ListOf names
    /// use the singular.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ListOfStrings {
        get {
            if (_matcherListOfStrings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ListOfStrings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherListOfStrings = matcher;
            }

            return _matcherListOfStrings;
        }
    }

    /// <summary>
    /// Selects entities carrying ListOfUint. It is returned from _matcherListOfUint after the first
    /// read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ListOfUint {
        get {
            if (_matcherListOfUint == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ListOfUint);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherListOfUint = matcher;
            }

            return _matcherListOfUint;
        }
    }

    /// <summary>
    /// Matcher for LocalControl. It is independent of RemoteControl; to catch either, use AnyOf
    /// with both properties.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LocalControl {
        get {
            if (_matcherLocalControl == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LocalControl);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLocalControl = matcher;
            }

            return _matcherLocalControl;
        }
    }

    /// <summary>
    /// Matches entities holding LocalPlayer. It is cached once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> LocalPlayer {
        get {
            if (_matcherLocalPlayer == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.LocalPlayer);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherLocalPlayer = matcher;
            }

            return _matcherLocalPlayer;
        }
    }

    /// <summary>
    /// Single-index matcher on ManualTargetLock. It does not require AimTargetLocked, which is a
    /// separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ManualTargetLock {
        get {
            if (_matcherManualTargetLock == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ManualTargetLock);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherManualTargetLock = matcher;
            }

            return _matcherManualTargetLock;
        }
    }

    /// <summary>
    /// Selects entities with MaterialFloat. It is built lazily on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MaterialFloat {
        get {
            if (_matcherMaterialFloat == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MaterialFloat);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMaterialFloat = matcher;
            }

            return _matcherMaterialFloat;
        }
    }

    /// <summary>
    /// All-of matcher for MaxHealth. AllOf(ClientMatcher.Health, ClientMatcher.MaxHealth) would
    /// require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MaxHealth {
        get {
            if (_matcherMaxHealth == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MaxHealth);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMaxHealth = matcher;
            }

            return _matcherMaxHealth;
        }
    }

    /// <summary>
    /// Matches entities holding MaxLateralSpeed. It is cached in _matcherMaxLateralSpeed.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MaxLateralSpeed {
        get {
            if (_matcherMaxLateralSpeed == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MaxLateralSpeed);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMaxLateralSpeed = matcher;
            }

            return _matcherMaxLateralSpeed;
        }
    }

    /// <summary>
    /// Matcher on MaxPredictionTime. It is created once with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MaxPredictionTime {
        get {
            if (_matcherMaxPredictionTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MaxPredictionTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMaxPredictionTime = matcher;
            }

            return _matcherMaxPredictionTime;
        }
    }

    /// <summary>
    /// Selects entities carrying MetaPartOf. It is independent of MetaSourceLink, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MetaPartOf {
        get {
            if (_matcherMetaPartOf == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MetaPartOf);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMetaPartOf = matcher;
            }

            return _matcherMetaPartOf;
        }
    }

    /// <summary>
    /// Single-index matcher for MetaSourceLink. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MetaSourceLink {
        get {
            if (_matcherMetaSourceLink == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MetaSourceLink);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMetaSourceLink = matcher;
            }

            return _matcherMetaSourceLink;
        }
    }

    /// <summary>
    /// Matches entities holding MountPoint. MountRequest and WeaponMountDevice use other indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MountPoint {
        get {
            if (_matcherMountPoint == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MountPoint);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMountPoint = matcher;
            }

            return _matcherMountPoint;
        }
    }

    /// <summary>
    /// All-of matcher over MountRequest. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MountRequest {
        get {
            if (_matcherMountRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MountRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMountRequest = matcher;
            }

            return _matcherMountRequest;
        }
    }

    /// <summary>
    /// Selects entities with MultipleCooldown. Its Description counterpart, which follows, is a
    /// separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MultipleCooldown {
        get {
            if (_matcherMultipleCooldown == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MultipleCooldown);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMultipleCooldown = matcher;
            }

            return _matcherMultipleCooldown;
        }
    }

    /// <summary>
    /// Matcher for MultipleCooldownDescription. It is built on first read and reused.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> MultipleCooldownDescription {
        get {
            if (_matcherMultipleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.MultipleCooldownDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherMultipleCooldownDescription = matcher;
            }

            return _matcherMultipleCooldownDescription;
        }
    }

    /// <summary>
    /// Matches entities holding NearTheGround. It is separate from Grounded; an entity may hold one
    /// without the other.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> NearTheGround {
        get {
            if (_matcherNearTheGround == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.NearTheGround);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherNearTheGround = matcher;
            }

            return _matcherNearTheGround;
        }
    }

    /// <summary>
    /// Single-index matcher on NetworkStatus. It is created once and returned from its cache.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> NetworkStatus {
        get {
            if (_matcherNetworkStatus == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.NetworkStatus);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherNetworkStatus = matcher;
            }

            return _matcherNetworkStatus;
        }
    }

    /// <summary>
    /// Selects entities carrying NextTargetRequest. It is lazily built with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> NextTargetRequest {
        get {
            if (_matcherNextTargetRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.NextTargetRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherNextTargetRequest = matcher;
            }

            return _matcherNextTargetRequest;
        }
    }

    /// <summary>
    /// All-of matcher for NotAvailableCharactersStateRole. It is another ...StateRole property over
    /// its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> NotAvailableCharactersStateRole {
        get {
            if (_matcherNotAvailableCharactersStateRole == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.NotAvailableCharactersStateRole);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherNotAvailableCharactersStateRole = matcher;
            }

            return _matcherNotAvailableCharactersStateRole;
        }
    }

    /// <summary>
    /// Matches entities holding OrderedDistanceToCamera. It is cached in
    /// _matcherOrderedDistanceToCamera.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> OrderedDistanceToCamera {
        get {
            if (_matcherOrderedDistanceToCamera == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.OrderedDistanceToCamera);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherOrderedDistanceToCamera = matcher;
            }

            return _matcherOrderedDistanceToCamera;
        }
    }

    /// <summary>
    /// Matcher on OwnerId. Any entity holding that component matches.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> OwnerId {
        get {
            if (_matcherOwnerId == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.OwnerId);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherOwnerId = matcher;
            }

            return _matcherOwnerId;
        }
    }

    /// <summary>
    /// Selects entities with Parent. It is independent of DisableRemoveViewWithParent, which has
    /// its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Parent {
        get {
            if (_matcherParent == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Parent);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherParent = matcher;
            }

            return _matcherParent;
        }
    }

    /// <summary>
    /// Single-index matcher for PassiveShieldActivationSettings. PassiveShield, which follows, is a
    /// separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PassiveShieldActivationSettings {
        get {
            if (_matcherPassiveShieldActivationSettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PassiveShieldActivationSettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPassiveShieldActivationSettings = matcher;
            }

            return _matcherPassiveShieldActivationSettings;
        }
    }

    /// <summary>
    /// Matches entities holding PassiveShield. AllOf with PassiveShieldActivationSettings would
    /// require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PassiveShield {
        get {
            if (_matcherPassiveShield == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PassiveShield);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPassiveShield = matcher;
            }

            return _matcherPassiveShield;
        }
    }

    /// <summary>
    /// All-of matcher over PhysicalDamageAcceptor. It is built lazily and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicalDamageAcceptor {
        get {
            if (_matcherPhysicalDamageAcceptor == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicalDamageAcceptor);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicalDamageAcceptor = matcher;
            }

            return _matcherPhysicalDamageAcceptor;
        }
    }

    /// <summary>
    /// Selects entities carrying Physics. The Physics... components below each have their own index
    /// and are not implied by this one.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Physics {
        get {
            if (_matcherPhysics == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Physics);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysics = matcher;
            }

            return _matcherPhysics;
        }
    }

    /// <summary>
    /// Matcher for PhysicsExternalForces. It is separate from PhysicsUnderExternalForces further
    /// down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsExternalForces {
        get {
            if (_matcherPhysicsExternalForces == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsExternalForces);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsExternalForces = matcher;
            }

            return _matcherPhysicsExternalForces;
        }
    }

    /// <summary>
    /// Matches entities holding PhysicsMoveBehaviourCollection. It is independent of the singular
    /// PhysicsMoveBehaviour, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsMoveBehaviourCollection {
        get {
            if (_matcherPhysicsMoveBehaviourCollection == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsMoveBehaviourCollection);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsMoveBehaviourCollection = matcher;
            }

            return _matcherPhysicsMoveBehaviourCollection;
        }
    }

    /// <summary>
    /// Single-index matcher on PhysicsMoveBehaviour. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsMoveBehaviour {
        get {
            if (_matcherPhysicsMoveBehaviour == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsMoveBehaviour);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsMoveBehaviour = matcher;
            }

            return _matcherPhysicsMoveBehaviour;
        }
    }

    /// <summary>
    /// Selects entities with PhysicsMoveSpeedFactor. It is created once with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsMoveSpeedFactor {
        get {
            if (_matcherPhysicsMoveSpeedFactor == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsMoveSpeedFactor);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsMoveSpeedFactor = matcher;
            }

            return _matcherPhysicsMoveSpeedFactor;
        }
    }

    /// <summary>
    /// All-of matcher for PhysicsRoot. It is returned from _matcherPhysicsRoot on later reads.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsRoot {
        get {
            if (_matcherPhysicsRoot == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsRoot);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsRoot = matcher;
            }

            return _matcherPhysicsRoot;
        }
    }

    /// <summary>
    /// Matches entities holding PhysicsUnderExternalForces. To catch entities with either this or
    /// PhysicsExternalForces, use AnyOf with both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PhysicsUnderExternalForces {
        get {
            if (_matcherPhysicsUnderExternalForces == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PhysicsUnderExternalForces);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPhysicsUnderExternalForces = matcher;
            }

            return _matcherPhysicsUnderExternalForces;
        }
    }

    /// <summary>
    /// Matcher on PlayerControlRole. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PlayerControlRole {
        get {
            if (_matcherPlayerControlRole == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PlayerControlRole);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPlayerControlRole = matcher;
            }

            return _matcherPlayerControlRole;
        }
    }

    /// <summary>
    /// Selects entities carrying Position. For example, AllOf(ClientMatcher.Position,
    /// ClientMatcher.View) narrows it to entities that also hold View.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Position);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    /// <summary>
    /// Single-index matcher for ProcessAfter. ProcessAfterDelay, which follows, uses another index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessAfter {
        get {
            if (_matcherProcessAfter == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessAfter);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessAfter = matcher;
            }

            return _matcherProcessAfter;
        }
    }

    /// <summary>
    /// Matches entities holding ProcessAfterDelay. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessAfterDelay {
        get {
            if (_matcherProcessAfterDelay == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessAfterDelay);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessAfterDelay = matcher;
            }

            return _matcherProcessAfterDelay;
        }
    }

    /// <summary>
    /// All-of matcher over ProcessBefore. It is independent of ProcessAfter; an entity may hold
    /// either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessBefore {
        get {
            if (_matcherProcessBefore == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessBefore);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessBefore = matcher;
            }

            return _matcherProcessBefore;
        }
    }

    /// <summary>
    /// Selects entities with ProcessBeforeDelay. It is built once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessBeforeDelay {
        get {
            if (_matcherProcessBeforeDelay == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessBeforeDelay);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessBeforeDelay = matcher;
            }

            return _matcherProcessBeforeDelay;
        }
    }

    /// <summary>
    /// Matcher for the Process index alone. Entities holding only ProcessBefore or ProcessAfter do
    /// not match.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Process {
        get {
            if (_matcherProcess == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Process);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcess = matcher;
            }

            return _matcherProcess;
        }
    }

    /// <summary>
    /// Matches entities holding ProcessComponentBase. It has its own index, separate from Process.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessComponentBase {
        get {
            if (_matcherProcessComponentBase == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessComponentBase);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessComponentBase = matcher;
            }

            return _matcherProcessComponentBase;
        }
    }

    /// <summary>
    /// Single-index matcher on ProcessDelay. It is lazily created and then shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessDelay {
        get {
            if (_matcherProcessDelay == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessDelay);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessDelay = matcher;
            }

            return _matcherProcessDelay;
        }
    }

    /// <summary>
    /// Selects entities carrying ProcessDelayComponentBase. It is cached in a field of the same
    /// name.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProcessDelayComponentBase {
        get {
            if (_matcherProcessDelayComponentBase == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProcessDelayComponentBase);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProcessDelayComponentBase = matcher;
            }

            return _matcherProcessDelayComponentBase;
        }
    }

    /// <summary>
    /// All-of matcher for ProjectileAsParticle. It is separate from EffectAsParticleSpawnRequest
    /// above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileAsParticle {
        get {
            if (_matcherProjectileAsParticle == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileAsParticle);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileAsParticle = matcher;
            }

            return _matcherProjectileAsParticle;
        }
    }

    /// <summary>
    /// Matches entities holding Projectile. The Projectile... components below each use their own
    /// index and are not implied by this one.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Projectile {
        get {
            if (_matcherProjectile == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Projectile);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectile = matcher;
            }

            return _matcherProjectile;
        }
    }

    /// <summary>
    /// Matcher on ProjectileDynamicSpeed. It is built on first read and reused.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileDynamicSpeed {
        get {
            if (_matcherProjectileDynamicSpeed == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileDynamicSpeed);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileDynamicSpeed = matcher;
            }

            return _matcherProjectileDynamicSpeed;
        }
    }

    /// <summary>
    /// Selects entities with ProjectileLifecycle. It is independent of DistanceLifecycle, which has
    /// its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileLifecycle {
        get {
            if (_matcherProjectileLifecycle == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileLifecycle);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileLifecycle = matcher;
            }

            return _matcherProjectileLifecycle;
        }
    }

    /// <summary>
    /// Single-index matcher for ProjectileNextPosition. Position is a different index, so this does
    /// not require it.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileNextPosition {
        get {
            if (_matcherProjectileNextPosition == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileNextPosition);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileNextPosition = matcher;
            }

            return _matcherProjectileNextPosition;
        }
    }

    /// <summary>
    /// Matches entities holding ProjectileRotation. It is cached after the first construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileRotation {
        get {
            if (_matcherProjectileRotation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileRotation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileRotation = matcher;
            }

            return _matcherProjectileRotation;
        }
    }

    /// <summary>
    /// All-of matcher over ProjectileShooting. It is created lazily with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileShooting {
        get {
            if (_matcherProjectileShooting == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileShooting);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileShooting = matcher;
            }

            return _matcherProjectileShooting;
        }
    }

    /// <summary>
    /// Selects entities carrying ProjectileSpawnResolver. AllOf with Projectile would require both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileSpawnResolver {
        get {
            if (_matcherProjectileSpawnResolver == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileSpawnResolver);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileSpawnResolver = matcher;
            }

            return _matcherProjectileSpawnResolver;
        }
    }

    /// <summary>
    /// Matcher for ProjectileTrajectory. It is returned from _matcherProjectileTrajectory after the
    /// first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileTrajectory {
        get {
            if (_matcherProjectileTrajectory == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileTrajectory);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileTrajectory = matcher;
            }

            return _matcherProjectileTrajectory;
        }
    }

    /// <summary>
    /// Matches entities holding ProjectileVolume. It is built once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectileVolume {
        get {
            if (_matcherProjectileVolume == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectileVolume);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectileVolume = matcher;
            }

            return _matcherProjectileVolume;
        }
    }

    /// <summary>
    /// Single-index matcher on ProjectilesCount. Note the plural Projectiles, unlike the
    /// Projectile... names above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ProjectilesCount {
        get {
            if (_matcherProjectilesCount == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ProjectilesCount);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherProjectilesCount = matcher;
            }

            return _matcherProjectilesCount;
        }
    }

    /// <summary>
    /// Selects entities with PuskarAbility. It is separate from ClientPuskarAbilitySpawnRequest
    /// above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> PuskarAbility {
        get {
            if (_matcherPuskarAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.PuskarAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherPuskarAbility = matcher;
            }

            return _matcherPuskarAbility;
        }
    }

    /// <summary>
    /// All-of matcher for RelatedToAbility. It does not require Ability, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> RelatedToAbility {
        get {
            if (_matcherRelatedToAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.RelatedToAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherRelatedToAbility = matcher;
            }

            return _matcherRelatedToAbility;
        }
    }

    /// <summary>
    /// Matches entities holding ReloadsCount. It is lazily built in _matcherReloadsCount.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ReloadsCount {
        get {
            if (_matcherReloadsCount == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ReloadsCount);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherReloadsCount = matcher;
            }

            return _matcherReloadsCount;
        }
    }

    /// <summary>
    /// Matcher on RemoteControl. AnyOf with LocalControl selects entities holding either component.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> RemoteControl {
        get {
            if (_matcherRemoteControl == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.RemoteControl);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherRemoteControl = matcher;
            }

            return _matcherRemoteControl;
        }
    }

    /// <summary>
    /// Selects entities carrying RemoteFrame. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> RemoteFrame {
        get {
            if (_matcherRemoteFrame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.RemoteFrame);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherRemoteFrame = matcher;
            }

            return _matcherRemoteFrame;
        }
    }

    /// <summary>
    /// Single-index matcher for Replication. ReplicationId and ReplicationManager, which follow,
    /// are separate indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Replication {
        get {
            if (_matcherReplication == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Replication);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherReplication = matcher;
            }

            return _matcherReplication;
        }
    }

    /// <summary>
    /// Matches entities holding ReplicationId. It is created once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ReplicationId {
        get {
            if (_matcherReplicationId == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ReplicationId);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherReplicationId = matcher;
            }

            return _matcherReplicationId;
        }
    }

    /// <summary>
    /// All-of matcher over ReplicationManager. It is independent of Replication; an entity may have
    /// either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ReplicationManager {
        get {
            if (_matcherReplicationManager == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ReplicationManager);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherReplicationManager = matcher;
            }

            return _matcherReplicationManager;
        }
    }

    /// <summary>
    /// Selects entities with ResourceHolder. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ResourceHolder {
        get {
            if (_matcherResourceHolder == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ResourceHolder);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherResourceHolder = matcher;
            }

            return _matcherResourceHolder;
        }
    }

    /// <summary>
    /// Matcher for RestrictOverrideAimPoint. It does not require AimPoint, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> RestrictOverrideAimPoint {
        get {
            if (_matcherRestrictOverrideAimPoint == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.RestrictOverrideAimPoint);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherRestrictOverrideAimPoint = matcher;
            }

            return _matcherRestrictOverrideAimPoint;
        }
    }

    /// <summary>
    /// Matches entities holding ReverseMovement. It is cached in _matcherReverseMovement.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ReverseMovement {
        get {
            if (_matcherReverseMovement == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ReverseMovement);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherReverseMovement = matcher;
            }

            return _matcherReverseMovement;
        }
    }

    /// <summary>
    /// Single-index matcher on Scenario. Any entity holding it matches.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Scenario {
        get {
            if (_matcherScenario == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Scenario);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherScenario = matcher;
            }

            return _matcherScenario;
        }
    }

    /// <summary>
    /// Selects entities carrying ScheduledAoeScan. To catch either kind of scheduled scan, use
    /// AnyOf with ScheduledHitScan.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ScheduledAoeScan {
        get {
            if (_matcherScheduledAoeScan == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ScheduledAoeScan);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherScheduledAoeScan = matcher;
            }

            return _matcherScheduledAoeScan;
        }
    }

    /// <summary>
    /// All-of matcher for ScheduledHitScan. It is created once on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ScheduledHitScan {
        get {
            if (_matcherScheduledHitScan == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ScheduledHitScan);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherScheduledHitScan = matcher;
            }

            return _matcherScheduledHitScan;
        }
    }

    /// <summary>
    /// Matches entities holding SelectSpawnCharacterStateRole. It is another ...StateRole property,
    /// each of which uses its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SelectSpawnCharacterStateRole {
        get {
            if (_matcherSelectSpawnCharacterStateRole == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SelectSpawnCharacterStateRole);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSelectSpawnCharacterStateRole = matcher;
            }

            return _matcherSelectSpawnCharacterStateRole;
        }
    }

    /// <summary>
    /// Matcher on SelfEnergyShield. SelfEnergyShieldRef, which follows, is a separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SelfEnergyShield {
        get {
            if (_matcherSelfEnergyShield == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SelfEnergyShield);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSelfEnergyShield = matcher;
            }

            return _matcherSelfEnergyShield;
        }
    }

    /// <summary>
    /// Selects entities with SelfEnergyShieldRef. It is cached after the first construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SelfEnergyShieldRef {
        get {
            if (_matcherSelfEnergyShieldRef == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SelfEnergyShieldRef);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSelfEnergyShieldRef = matcher;
            }

            return _matcherSelfEnergyShieldRef;
        }
    }

    /// <summary>
    /// Single-index matcher for SentSpawnRequest. It is built lazily with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SentSpawnRequest {
        get {
            if (_matcherSentSpawnRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SentSpawnRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSentSpawnRequest = matcher;
            }

            return _matcherSentSpawnRequest;
        }
    }

    /// <summary>
    /// Matches entities holding ServerStateReceived. It is independent of LastKnownServerState
    /// above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ServerStateReceived {
        get {
            if (_matcherServerStateReceived == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ServerStateReceived);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherServerStateReceived = matcher;
            }

            return _matcherServerStateReceived;
        }
    }

    /// <summary>
    /// All-of matcher over ShieldAbilitySettings. It does not require Shield, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShieldAbilitySettings {
        get {
            if (_matcherShieldAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShieldAbilitySettings);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShieldAbilitySettings = matcher;
            }

            return _matcherShieldAbilitySettings;
        }
    }

    /// <summary>
    /// Selects entities carrying Shield. Entities with only PassiveShield or SelfEnergyShield do
    /// not match, because those are other indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Shield {
        get {
            if (_matcherShield == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Shield);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShield = matcher;
            }

            return _matcherShield;
        }
    }

    /// <summary>
    /// Matcher for ShootBeholderFrame. It is separate from ShootBeholderFrameReset, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootBeholderFrame {
        get {
            if (_matcherShootBeholderFrame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootBeholderFrame);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootBeholderFrame = matcher;
            }

            return _matcherShootBeholderFrame;
        }
    }

    /// <summary>
    /// Matches entities holding ShootBeholderFrameReset. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootBeholderFrameReset {
        get {
            if (_matcherShootBeholderFrameReset == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootBeholderFrameReset);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootBeholderFrameReset = matcher;
            }

            return _matcherShootBeholderFrameReset;
        }
    }

    /// <summary>
    /// Single-index matcher on Shoot. The Shoot... components that follow are separate indices and
    /// are not implied by this one.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Shoot {
        get {
            if (_matcherShoot == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Shoot);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShoot = matcher;
            }

            return _matcherShoot;
        }
    }

    /// <summary>
    /// Selects entities with ShootFrame. It is independent of ShootFrameHistory; an entity may hold
    /// either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootFrame {
        get {
            if (_matcherShootFrame == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootFrame);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootFrame = matcher;
            }

            return _matcherShootFrame;
        }
    }

    /// <summary>
    /// All-of matcher for ShootFrameHistory. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootFrameHistory {
        get {
            if (_matcherShootFrameHistory == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootFrameHistory);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootFrameHistory = matcher;
            }

            return _matcherShootFrameHistory;
        }
    }

    /// <summary>
    /// Matches entities holding ShootRequested. It is created once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootRequested {
        get {
            if (_matcherShootRequested == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootRequested);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootRequested = matcher;
            }

            return _matcherShootRequested;
        }
    }

    /// <summary>
    /// Matcher on ShootReset. It is separate from ShootBeholderFrameReset above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShootReset {
        get {
            if (_matcherShootReset == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShootReset);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShootReset = matcher;
            }

            return _matcherShootReset;
        }
    }

    /// <summary>
    /// Selects entities carrying ShotDelay. It is unrelated, as a matcher, to SwarmShootDelay
    /// further down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShotDelay {
        get {
            if (_matcherShotDelay == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShotDelay);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShotDelay = matcher;
            }

            return _matcherShotDelay;
        }
    }

    /// <summary>
    /// Single-index matcher for ShotsCount. WeaponMaxShotsCount is a separate index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ShotsCount {
        get {
            if (_matcherShotsCount == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ShotsCount);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherShotsCount = matcher;
            }

            return _matcherShotsCount;
        }
    }

    /// <summary>
    /// Matches entities holding SightAttachedToAimPoint. It does not require Sight, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SightAttachedToAimPoint {
        get {
            if (_matcherSightAttachedToAimPoint == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SightAttachedToAimPoint);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSightAttachedToAimPoint = matcher;
            }

            return _matcherSightAttachedToAimPoint;
        }
    }

    /// <summary>
    /// All-of matcher over Sight. AllOf with SightAttachedToAimPoint would require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Sight {
        get {
            if (_matcherSight == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Sight);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSight = matcher;
            }

            return _matcherSight;
        }
    }

    /// <summary>
    /// Selects entities with SimpleCooldown. Its Description counterpart, which follows, uses
    /// another index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SimpleCooldown {
        get {
            if (_matcherSimpleCooldown == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SimpleCooldown);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSimpleCooldown = matcher;
            }

            return _matcherSimpleCooldown;
        }
    }

    /// <summary>
    /// Matcher for SimpleCooldownDescription. It is lazily built in the field of the same name.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SimpleCooldownDescription {
        get {
            if (_matcherSimpleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SimpleCooldownDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSimpleCooldownDescription = matcher;
            }

            return _matcherSimpleCooldownDescription;
        }
    }

    /// <summary>
    /// Matches entities holding SoundMap. It is separate from SoundService, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SoundMap {
        get {
            if (_matcherSoundMap == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SoundMap);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSoundMap = matcher;
            }

            return _matcherSoundMap;
        }
    }

    /// <summary>
    /// Single-index matcher on SoundService. It is created once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SoundService {
        get {
            if (_matcherSoundService == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SoundService);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSoundService = matcher;
            }

            return _matcherSoundService;
        }
    }

    /// <summary>
    /// Selects entities carrying SpawnBotRequest. It does not require Bot, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SpawnBotRequest {
        get {
            if (_matcherSpawnBotRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SpawnBotRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSpawnBotRequest = matcher;
            }

            return _matcherSpawnBotRequest;
        }
    }

    /// <summary>
    /// All-of matcher for SpawnedCharacter. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SpawnedCharacter {
        get {
            if (_matcherSpawnedCharacter == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SpawnedCharacter);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSpawnedCharacter = matcher;
            }

            return _matcherSpawnedCharacter;
        }
    }

    /// <summary>
    /// Matches entities holding StringField. It is separate from ListOfStrings above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> StringField {
        get {
            if (_matcherStringField == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.StringField);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherStringField = matcher;
            }

            return _matcherStringField;
        }
    }

    /// <summary>
    /// Matcher on SubAbility. It is independent of Ability; an entity may hold either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SubAbility {
        get {
            if (_matcherSubAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SubAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSubAbility = matcher;
            }

            return _matcherSubAbility;
        }
    }

    /// <summary>
    /// Selects entities with SwarmAbilityBlocked. It does not require SwarmAbility, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SwarmAbilityBlocked {
        get {
            if (_matcherSwarmAbilityBlocked == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SwarmAbilityBlocked);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSwarmAbilityBlocked = matcher;
            }

            return _matcherSwarmAbilityBlocked;
        }
    }

    /// <summary>
    /// Single-index matcher for SwarmAbility. AllOf with SwarmAbilityBlocked would narrow it to
    /// entities holding both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SwarmAbility {
        get {
            if (_matcherSwarmAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SwarmAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSwarmAbility = matcher;
            }

            return _matcherSwarmAbility;
        }
    }

    /// <summary>
    /// Matches entities holding SwarmClientInitAbilityRequest. It is lazily built with names
    /// attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SwarmClientInitAbilityRequest {
        get {
            if (_matcherSwarmClientInitAbilityRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SwarmClientInitAbilityRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSwarmClientInitAbilityRequest = matcher;
            }

            return _matcherSwarmClientInitAbilityRequest;
        }
    }

    /// <summary>
    /// All-of matcher over SwarmClientState. It is created once and reused.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SwarmClientState {
        get {
            if (_matcherSwarmClientState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SwarmClientState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSwarmClientState = matcher;
            }

            return _matcherSwarmClientState;
        }
    }

    /// <summary>
    /// Selects entities carrying SwarmShootDelay. It is cached in _matcherSwarmShootDelay.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SwarmShootDelay {
        get {
            if (_matcherSwarmShootDelay == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SwarmShootDelay);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSwarmShootDelay = matcher;
            }

            return _matcherSwarmShootDelay;
        }
    }

    /// <summary>
    /// Matcher for SyncPhysics. It does not require Physics, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SyncPhysics {
        get {
            if (_matcherSyncPhysics == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SyncPhysics);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSyncPhysics = matcher;
            }

            return _matcherSyncPhysics;
        }
    }

    /// <summary>
    /// Matches entities holding SystemTime. Time, TickTime and TransferredTime are separate
    /// indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> SystemTime {
        get {
            if (_matcherSystemTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.SystemTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherSystemTime = matcher;
            }

            return _matcherSystemTime;
        }
    }

    /// <summary>
    /// Single-index matcher on TargetedByBoss. It is separate from TargetedByBossView, which
    /// follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TargetedByBoss {
        get {
            if (_matcherTargetedByBoss == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TargetedByBoss);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTargetedByBoss = matcher;
            }

            return _matcherTargetedByBoss;
        }
    }

    /// <summary>
    /// Selects entities with TargetedByBossView. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TargetedByBossView {
        get {
            if (_matcherTargetedByBossView == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TargetedByBossView);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTargetedByBossView = matcher;
            }

            return _matcherTargetedByBossView;
        }
    }

    /// <summary>
    /// All-of matcher for Team. It is independent of VisibleTeam and DropTeam, which use their own
    /// indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Team {
        get {
            if (_matcherTeam == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Team);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTeam = matcher;
            }

            return _matcherTeam;
        }
    }

    /// <summary>
    /// Matches entities holding TickTime. It is separate from Ticks, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TickTime {
        get {
            if (_matcherTickTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TickTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTickTime = matcher;
            }

            return _matcherTickTime;
        }
    }

    /// <summary>
    /// Matcher on Ticks. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Ticks {
        get {
            if (_matcherTicks == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Ticks);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTicks = matcher;
            }

            return _matcherTicks;
        }
    }

    /// <summary>
    /// Selects entities carrying Time. Entities with only TickTime or SystemTime do not match.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Time {
        get {
            if (_matcherTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Time);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTime = matcher;
            }

            return _matcherTime;
        }
    }

    /// <summary>
    /// Single-index matcher for TimeSinceLastShot. It is built once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TimeSinceLastShot {
        get {
            if (_matcherTimeSinceLastShot == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TimeSinceLastShot);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTimeSinceLastShot = matcher;
            }

            return _matcherTimeSinceLastShot;
        }
    }

    /// <summary>
    /// Matches entities holding ToggleCooldown. The Description and State variants that follow have
    /// their own indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ToggleCooldown {
        get {
            if (_matcherToggleCooldown == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ToggleCooldown);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherToggleCooldown = matcher;
            }

            return _matcherToggleCooldown;
        }
    }

    /// <summary>
    /// All-of matcher over ToggleCooldownDescription. It is lazily created and then shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ToggleCooldownDescription {
        get {
            if (_matcherToggleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ToggleCooldownDescription);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherToggleCooldownDescription = matcher;
            }

            return _matcherToggleCooldownDescription;
        }
    }

    /// <summary>
    /// Selects entities with ToggleCooldownState. AllOf with ToggleCooldown would require both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ToggleCooldownState {
        get {
            if (_matcherToggleCooldownState == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ToggleCooldownState);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherToggleCooldownState = matcher;
            }

            return _matcherToggleCooldownState;
        }
    }

    /// <summary>
    /// Matcher for Tower. It is separate from TowerRotation, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Tower {
        get {
            if (_matcherTower == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Tower);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTower = matcher;
            }

            return _matcherTower;
        }
    }

    /// <summary>
    /// Matches entities holding TowerRotation. It is independent of BodyRotation and
    /// ProjectileRotation.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TowerRotation {
        get {
            if (_matcherTowerRotation == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TowerRotation);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTowerRotation = matcher;
            }

            return _matcherTowerRotation;
        }
    }

    /// <summary>
    /// Single-index matcher on TransferredTime. It is cached after construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TransferredTime {
        get {
            if (_matcherTransferredTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TransferredTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTransferredTime = matcher;
            }

            return _matcherTransferredTime;
        }
    }

    /// <summary>
    /// Selects entities carrying TransportModeAbility. It is separate from
    /// TransportModeAbilityStopped, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TransportModeAbility {
        get {
            if (_matcherTransportModeAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TransportModeAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTransportModeAbility = matcher;
            }

            return _matcherTransportModeAbility;
        }
    }

    /// <summary>
    /// All-of matcher for TransportModeAbilityStopped. It is built lazily with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TransportModeAbilityStopped {
        get {
            if (_matcherTransportModeAbilityStopped == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TransportModeAbilityStopped);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTransportModeAbilityStopped = matcher;
            }

            return _matcherTransportModeAbilityStopped;
        }
    }

    /// <summary>
    /// Matches entities holding TravolatorZone. Any entity holding that component matches.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TravolatorZone {
        get {
            if (_matcherTravolatorZone == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TravolatorZone);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTravolatorZone = matcher;
            }

            return _matcherTravolatorZone;
        }
    }

    /// <summary>
    /// Matcher on Turret. It does not require TurretSpawner or BigTurretBoss, each of which has its
    /// own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Turret {
        get {
            if (_matcherTurret == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Turret);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTurret = matcher;
            }

            return _matcherTurret;
        }
    }

    /// <summary>
    /// Selects entities with TurretSpawner. It is cached in _matcherTurretSpawner.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> TurretSpawner {
        get {
            if (_matcherTurretSpawner == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.TurretSpawner);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherTurretSpawner = matcher;
            }

            return _matcherTurretSpawner;
        }
    }

    /// <summary>
    /// Single-index matcher for UintField. It is separate from ListOfUint above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> UintField {
        get {
            if (_matcherUintField == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.UintField);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherUintField = matcher;
            }

            return _matcherUintField;
        }
    }

    /// <summary>
    /// Matches entities holding UltraShieldAbility. It is independent of
    /// UltraShieldClientSpawnRequest, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> UltraShieldAbility {
        get {
            if (_matcherUltraShieldAbility == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.UltraShieldAbility);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherUltraShieldAbility = matcher;
            }

            return _matcherUltraShieldAbility;
        }
    }

    /// <summary>
    /// All-of matcher over UltraShieldClientSpawnRequest. It is created once on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> UltraShieldClientSpawnRequest {
        get {
            if (_matcherUltraShieldClientSpawnRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.UltraShieldClientSpawnRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherUltraShieldClientSpawnRequest = matcher;
            }

            return _matcherUltraShieldClientSpawnRequest;
        }
    }

    /// <summary>
    /// Selects entities carrying UnregisterSoundTimer. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> UnregisterSoundTimer {
        get {
            if (_matcherUnregisterSoundTimer == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.UnregisterSoundTimer);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherUnregisterSoundTimer = matcher;
            }

            return _matcherUnregisterSoundTimer;
        }
    }

    /// <summary>
    /// Matcher for UseHealthRegenerationActivateBorder. It does not require
    /// HealthRegenerationActivateBorder, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> UseHealthRegenerationActivateBorder {
        get {
            if (_matcherUseHealthRegenerationActivateBorder == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.UseHealthRegenerationActivateBorder);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherUseHealthRegenerationActivateBorder = matcher;
            }

            return _matcherUseHealthRegenerationActivateBorder;
        }
    }

    /// <summary>
    /// Matches entities holding Vector2Field. It is separate from Vector3Field, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Vector2Field {
        get {
            if (_matcherVector2Field == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Vector2Field);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVector2Field = matcher;
            }

            return _matcherVector2Field;
        }
    }

    /// <summary>
    /// Single-index matcher on Vector3Field. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Vector3Field {
        get {
            if (_matcherVector3Field == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Vector3Field);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVector3Field = matcher;
            }

            return _matcherVector3Field;
        }
    }

    /// <summary>
    /// Selects entities with VehicleTargetSpeed. It is independent of VehicleWheelsSteerAngle,
    /// which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VehicleTargetSpeed {
        get {
            if (_matcherVehicleTargetSpeed == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VehicleTargetSpeed);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVehicleTargetSpeed = matcher;
            }

            return _matcherVehicleTargetSpeed;
        }
    }

    /// <summary>
    /// All-of matcher for VehicleWheelsSteerAngle. It is created once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VehicleWheelsSteerAngle {
        get {
            if (_matcherVehicleWheelsSteerAngle == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VehicleWheelsSteerAngle);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVehicleWheelsSteerAngle = matcher;
            }

            return _matcherVehicleWheelsSteerAngle;
        }
    }

    /// <summary>
    /// Matches entities holding Velocity. For example, an entity with Velocity and Position passes,
    /// while one with only Position fails.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Velocity {
        get {
            if (_matcherVelocity == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Velocity);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVelocity = matcher;
            }

            return _matcherVelocity;
        }
    }

    /// <summary>
    /// Matcher on Vfx. It is separate from VfxRequest and HitVfx.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Vfx {
        get {
            if (_matcherVfx == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Vfx);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVfx = matcher;
            }

            return _matcherVfx;
        }
    }

    /// <summary>
    /// Selects entities carrying VfxRequest. AnyOf with Vfx would accept entities holding either
    /// component.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VfxRequest {
        get {
            if (_matcherVfxRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VfxRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVfxRequest = matcher;
            }

            return _matcherVfxRequest;
        }
    }

    /// <summary>
    /// Single-index matcher for View. It does not require ViewDirection or
    /// ViewControllerLoadingRequest, which follow.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> View {
        get {
            if (_matcherView == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.View);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherView = matcher;
            }

            return _matcherView;
        }
    }

    /// <summary>
    /// Matches entities holding ViewControllerLoadingRequest. It is lazily built and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ViewControllerLoadingRequest {
        get {
            if (_matcherViewControllerLoadingRequest == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ViewControllerLoadingRequest);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherViewControllerLoadingRequest = matcher;
            }

            return _matcherViewControllerLoadingRequest;
        }
    }

    /// <summary>
    /// All-of matcher over ViewDirection. It is separate from Direction above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ViewDirection {
        get {
            if (_matcherViewDirection == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ViewDirection);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherViewDirection = matcher;
            }

            return _matcherViewDirection;
        }
    }

    /// <summary>
    /// Selects entities with VisibilityCheck. The Visibility... components that follow each have
    /// their own index and are not implied by this one.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityCheck {
        get {
            if (_matcherVisibilityCheck == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityCheck);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityCheck = matcher;
            }

            return _matcherVisibilityCheck;
        }
    }

    /// <summary>
    /// Matcher for VisibilityCheckTime. It is cached in _matcherVisibilityCheckTime.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityCheckTime {
        get {
            if (_matcherVisibilityCheckTime == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityCheckTime);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityCheckTime = matcher;
            }

            return _matcherVisibilityCheckTime;
        }
    }

    /// <summary>
    /// Matches entities holding VisibilityDisableTeamTracking. It is created once on first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityDisableTeamTracking {
        get {
            if (_matcherVisibilityDisableTeamTracking == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityDisableTeamTracking);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityDisableTeamTracking = matcher;
            }

            return _matcherVisibilityDisableTeamTracking;
        }
    }

    /// <summary>
    /// Single-index matcher on VisibilityMarker. It is separate from VisibilityViewMarker further
    /// down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityMarker {
        get {
            if (_matcherVisibilityMarker == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityMarker);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityMarker = matcher;
            }

            return _matcherVisibilityMarker;
        }
    }

    /// <summary>
    /// Selects entities carrying VisibilityMember. It is lazily built with names attached.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityMember {
        get {
            if (_matcherVisibilityMember == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityMember);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityMember = matcher;
            }

            return _matcherVisibilityMember;
        }
    }

    /// <summary>
    /// All-of matcher for VisibilityTracker. The Restriction and View variants that follow are
    /// distinct indices.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityTracker {
        get {
            if (_matcherVisibilityTracker == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityTracker);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityTracker = matcher;
            }

            return _matcherVisibilityTracker;
        }
    }

    /// <summary>
    /// Matches entities holding VisibilityTrackerRestriction. AllOf with VisibilityTracker would
    /// require both components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityTrackerRestriction {
        get {
            if (_matcherVisibilityTrackerRestriction == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityTrackerRestriction);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityTrackerRestriction = matcher;
            }

            return _matcherVisibilityTrackerRestriction;
        }
    }

    /// <summary>
    /// Matcher on VisibilityTrackerView. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityTrackerView {
        get {
            if (_matcherVisibilityTrackerView == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityTrackerView);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityTrackerView = matcher;
            }

            return _matcherVisibilityTrackerView;
        }
    }

    /// <summary>
    /// Selects entities with VisibilityViewMarker. It is independent of VisibilityMarker; an entity
    /// may hold either or both.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibilityViewMarker {
        get {
            if (_matcherVisibilityViewMarker == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibilityViewMarker);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibilityViewMarker = matcher;
            }

            return _matcherVisibilityViewMarker;
        }
    }

    /// <summary>
    /// Single-index matcher for VisibleTeam. It does not require Team, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> VisibleTeam {
        get {
            if (_matcherVisibleTeam == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.VisibleTeam);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherVisibleTeam = matcher;
            }

            return _matcherVisibleTeam;
        }
    }

    /// <summary>
    /// Matches entities holding WarningZone. It is created once and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WarningZone {
        get {
            if (_matcherWarningZone == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WarningZone);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWarningZone = matcher;
            }

            return _matcherWarningZone;
        }
    }

    /// <summary>
    /// All-of matcher over WeaponBalanceCache. It is separate from WeaponBalance, which follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponBalanceCache {
        get {
            if (_matcherWeaponBalanceCache == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponBalanceCache);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponBalanceCache = matcher;
            }

            return _matcherWeaponBalanceCache;
        }
    }

    /// <summary>
    /// Selects entities carrying WeaponBalance. It is lazily built in _matcherWeaponBalance.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponBalance {
        get {
            if (_matcherWeaponBalance == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponBalance);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponBalance = matcher;
            }

            return _matcherWeaponBalance;
        }
    }

    /// <summary>
    /// Matcher for WeaponBurstSize. It is cached after construction.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponBurstSize {
        get {
            if (_matcherWeaponBurstSize == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponBurstSize);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponBurstSize = matcher;
            }

            return _matcherWeaponBurstSize;
        }
    }

    /// <summary>
    /// Matches entities holding WeaponClip. It is independent of WeaponClipReloading, which
    /// follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponClip {
        get {
            if (_matcherWeaponClip == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponClip);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponClip = matcher;
            }

            return _matcherWeaponClip;
        }
    }

    /// <summary>
    /// Single-index matcher on WeaponClipReloading. AllOf with WeaponClip would require both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponClipReloading {
        get {
            if (_matcherWeaponClipReloading == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponClipReloading);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponClipReloading = matcher;
            }

            return _matcherWeaponClipReloading;
        }
    }

    /// <summary>
    /// Selects entities with the Weapon index alone. The many Weapon... components around it are
    /// separate indices and are not implied by this one.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> Weapon {
        get {
            if (_matcherWeapon == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.Weapon);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeapon = matcher;
            }

            return _matcherWeapon;
        }
    }

    /// <summary>
    /// All-of matcher for WeaponDynamicStray. It is built once with the lookup's names.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponDynamicStray {
        get {
            if (_matcherWeaponDynamicStray == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponDynamicStray);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponDynamicStray = matcher;
            }

            return _matcherWeaponDynamicStray;
        }
    }

    /// <summary>
    /// Matches entities holding WeaponMaxShotsCount. It is separate from ShotsCount above.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponMaxShotsCount {
        get {
            if (_matcherWeaponMaxShotsCount == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponMaxShotsCount);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponMaxShotsCount = matcher;
            }

            return _matcherWeaponMaxShotsCount;
        }
    }

    /// <summary>
    /// Matcher on WeaponMetaDefinitions. It is independent of WeaponVisualDefinitions further down.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponMetaDefinitions {
        get {
            if (_matcherWeaponMetaDefinitions == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponMetaDefinitions);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponMetaDefinitions = matcher;
            }

            return _matcherWeaponMetaDefinitions;
        }
    }

    /// <summary>
    /// Selects entities carrying WeaponMountDevice. It does not require MountPoint, which has its
    /// own index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponMountDevice {
        get {
            if (_matcherWeaponMountDevice == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponMountDevice);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponMountDevice = matcher;
            }

            return _matcherWeaponMountDevice;
        }
    }

    /// <summary>
    /// Single-index matcher for WeaponMultipleTargets. It is separate from AimMultipleTargets near
    /// the top.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponMultipleTargets {
        get {
            if (_matcherWeaponMultipleTargets == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponMultipleTargets);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponMultipleTargets = matcher;
            }

            return _matcherWeaponMultipleTargets;
        }
    }

    /// <summary>
    /// Matches entities holding WeaponOutOfSyncTimeout. It is separate from WeaponTimeout, which
    /// follows.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponOutOfSyncTimeout {
        get {
            if (_matcherWeaponOutOfSyncTimeout == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponOutOfSyncTimeout);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponOutOfSyncTimeout = matcher;
            }

            return _matcherWeaponOutOfSyncTimeout;
        }
    }

    /// <summary>
    /// All-of matcher over WeaponShootingTimePoints. It is lazily created and shared.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponShootingTimePoints {
        get {
            if (_matcherWeaponShootingTimePoints == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponShootingTimePoints);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponShootingTimePoints = matcher;
            }

            return _matcherWeaponShootingTimePoints;
        }
    }

    /// <summary>
    /// Selects entities with WeaponTimeout. AnyOf with WeaponOutOfSyncTimeout would accept entities
    /// holding either timeout component.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponTimeout {
        get {
            if (_matcherWeaponTimeout == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponTimeout);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponTimeout = matcher;
            }

            return _matcherWeaponTimeout;
        }
    }

    /// <summary>
    /// Matcher for WeaponVisualDefinitions. It is cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponVisualDefinitions {
        get {
            if (_matcherWeaponVisualDefinitions == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponVisualDefinitions);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponVisualDefinitions = matcher;
            }

            return _matcherWeaponVisualDefinitions;
        }
    }

    /// <summary>
    /// Matches entities holding WeaponsCollection. Note the plural Weapons, which distinguishes it
    /// from the Weapon index.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> WeaponsCollection {
        get {
            if (_matcherWeaponsCollection == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.WeaponsCollection);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherWeaponsCollection = matcher;
            }

            return _matcherWeaponsCollection;
        }
    }

    /// <summary>
    /// Last single-index matcher, over ZoneBeholder. Like every property here, it is built on first
    /// read, named from the shared table and returned as the same instance afterwards.
    /// </summary>
    public static Entitas.IMatcher<ClientEntity> ZoneBeholder {
        get {
            if (_matcherZoneBeholder == null) {
                var matcher = (Entitas.Matcher<ClientEntity>)Entitas.Matcher<ClientEntity>.AllOf(ClientComponentsLookup.ZoneBeholder);
                matcher.componentNames = ClientComponentsLookup.componentNames;
                _matcherZoneBeholder = matcher;
            }

            return _matcherZoneBeholder;
        }
    }
}
