/*
 * Gives a server entity typed access to a set of Entitas components, each stored in a numbered
 * slot whose index comes from ServerComponentsLookup. For most components there is a getter that
 * casts the stored component and a has-flag that tests the slot. There are also Add, Replace and
 * Remove methods that build, swap or detach the component. Values flow from the caller into an
 * instance returned by CreateComponent, and then onto the entity through AddComponent or
 * ReplaceComponent, which notify the entity's listeners. Callers must keep the Entitas order
 * rules: Add only when absent, Remove only when present, and read the getter only after the
 * has-flag is true.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank;
using System.Runtime.CompilerServices;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;

public sealed partial class ServerEntity : Entitas.Entity, IAbilityEntity, IActivateByAbilityEntity, IActivatedInThisFrameEntity, IActivationEntity, IActivationRequestEntity, IActivationRequestsHistoryEntity, IActiveEntity, IActorEntity, IAgroDescriptionEntity, IAiBrainEntity, IAiNetworkSyncEntity, IAimMultipleTargetsEntity, IAimPointEntity, IAimTargetEntity, IAnimatableObjectEntity, IAnimatorStateViewControllerEntity, IAutoReplicationAppliedEntity, IBeaconEntity, IBigTurretBossEntity, IBigTurretBossStateEntity, IBlockedMapAreaEntity, IBodyRotationEntity, IBossActiveEntity, IBossTargetingEnabledEntity, IBotEntity, ICanBeAttackedByAllyEntity, ICharacterEntity, ICharacterSlotNumberEntity, IClientOnlyAbilityEntity, IClientRemoteTimeEntity, IContestZoneScoreEntity, IContestZoneStateEntity, ICooldownDescriptionEntity, IDamageAbsorberEntity, IDamageZoneDescriptionEntity, IDamageZoneGeneratorEntity, IDamageZoneGroupRefEntity, IDamageZoneGroupsMapEntity, IDeactivatedInThisFrameEntity, IDeadEntity, IDestroyEntity, IDirectionEntity, IDisabledWeaponEntity, IDotEffectOnDamageTriggerEntity, IDotEffectSettingsEntity, IDropItemAbilityActivationParametersEntity, IDropItemEntity, IDropItemTurretAbilityActivationParametersEntity, IDropItemTurretAbilitySettingsEntity, IDropItemWallShieldAbilitySettingsEntity, IDropTeamEntity, IDropTeamMemberEntity, IDropTeamSlotEntity, IDynamicEnvironmentEntity, IDynamicEnvironmentLinkEntity, IDynamicEnvironmentObjectTimeEntity, IEffectStateEntity, IEntityIdentityEntity, IGameEntity, IGameStateEntity, IGrantBeaconPointsToTeamGlobalEventEntity, IHankAbilityEntity, IHealthEntity, IHealthRegenerationActivateBorderEntity, IHealthRegenerationEntity, IHealthRegenerationPassiveAbilityEntity, IHealthRegenerationStartBorderEntity, IHermitDotCharacterSettingsEntity, IHermitDotGlobalSettingsEntity, IHermitDotWeaponSettingsEntity, IHitsAccumulatorEntity, IInputEntity, IInvisibilityAbilityEntity, IInvisibleEntity, IItemSpawnerEntity, ILastKnownServerStateEntity, ILastSpawnedCharacterEntity, ILeaperAbilityEntity, ILifeTimeEntity, IMaxHealthEntity, IMetaPartOfEntity, IMetaSourceLinkEntity, IMultipleCooldownEntity, IMultipleCooldownDescriptionEntity, INameEntity, IOwnerIdEntity, IParentEntity, IPassiveShieldActivationSettingsEntity, IPassiveShieldEntity, IPhysicsMoveBehaviourEntity, IPhysicsMoveSpeedFactorEntity, IPhysicsUnderExternalForcesEntity, IPositionEntity, IProcessAfterEntity, IProcessAfterDelayEntity, IProcessBeforeEntity, IProcessBeforeDelayEntity, IProcessEntity, IProcessDelayEntity, IPuskarAbilityEntity, IRelatedToAbilityEntity, IReloadsCountEntity, IReplicationEntity, IReplicationIdEntity, IReplicationManagerEntity, IResetBeaconsGlobalEventEntity, ISelfEnergyShieldEntity, ISelfEnergyShieldRefEntity, IShieldAbilitySettingsEntity, IShieldEntity, IShootEntity, IShootFrameEntity, IShotDelayEntity, IShotsCountEntity, ISimpleCooldownEntity, ISimpleCooldownDescriptionEntity, ISpawnDelayRequiredEntity, ISpawnPointEntity, ISpawnedCharacterEntity, ISubAbilityEntity, ISwarmAbilityBlockedEntity, ISwarmAbilityEntity, ISwarmShootDelayEntity, ISystemTimeEntity, ITargetedByBossEntity, ITeamEntity, ITickTimeEntity, ITicksEntity, ITimeEntity, IToggleCooldownEntity, IToggleCooldownDescriptionEntity, IToggleCooldownStateEntity, ITowerRotationEntity, ITransportModeAbilityEntity, ITurretEntity, ITurretSpawnerEntity, IUltraShieldAbilityEntity, IUseHealthRegenerationActivateBorderEntity, IVelocityEntity, IViewDirectionEntity, IWeaponBurstSizeEntity, IWeaponClipEntity, IWeaponClipReloadingEntity, IWeaponEntity, IWeaponMetaDefinitionsEntity, IWeaponMultipleTargetsEntity, IWeaponShootingTimePointsEntity, IWeaponTimeoutEntity, IZoneBeholderEntity {

    // Casts whatever sits in the EffectState slot. Entitas GetComponent throws when the slot is
    // empty, so check hasEffectState first. The returned instance belongs to the entity and goes
    // back to the pool after a replace or remove, so don't hold on to it across those calls.
    public EffectStateComponent effectState { get { return (EffectStateComponent)GetComponent(ServerComponentsLookup.EffectState); } }
    // A plain slot test with no side effects. Callers use it to guard the getter and to choose
    // between AddEffectState and ReplaceEffectState.
    public bool hasEffectState { get { return HasComponent(ServerComponentsLookup.EffectState); } }

    // Builds an EffectState from the victim id, damage kind, the two timings, damage amount and
    // stack count, then attaches it. Entitas AddComponent throws if the entity already has this
    // component, so call this only when hasEffectState is false and use ReplaceEffectState
    // otherwise.
    public void AddEffectState(CcgEntityId newVictimId, DamageKind newDamageKind, float newDuration, float newTimeToDestroy, uint newDamageAmount, uint newStackAmount) {
        var index = ServerComponentsLookup.EffectState;
        // CreateComponent may return a recycled instance from the slot's pool rather than a new
        // one. That is why each parameter is written onto it here before it is attached.
        var component = (EffectStateComponent)CreateComponent(index, typeof(EffectStateComponent));
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.duration = newDuration;
        component.timeToDestroy = newTimeToDestroy;
        component.damageAmount = newDamageAmount;
        component.stackAmount = newStackAmount;
        // Attaching happens only after every field is set, because AddComponent notifies groups
        // and reactive collectors at once. Attaching first would let them see a half-filled
        // component.
        AddComponent(index, component);
    }

    // Unlike Add, this works whether or not the component is present. Entitas ReplaceComponent
    // adds into an empty slot; otherwise it swaps in the new instance, raises a replaced event and
    // returns the old instance to the pool. A reference taken earlier from effectState therefore
    // keeps the old values.
    public void ReplaceEffectState(CcgEntityId newVictimId, DamageKind newDamageKind, float newDuration, float newTimeToDestroy, uint newDamageAmount, uint newStackAmount) {
        var index = ServerComponentsLookup.EffectState;
        var component = (EffectStateComponent)CreateComponent(index, typeof(EffectStateComponent));
        component.victimId = newVictimId;
        component.damageKind = newDamageKind;
        component.duration = newDuration;
        component.timeToDestroy = newTimeToDestroy;
        component.damageAmount = newDamageAmount;
        component.stackAmount = newStackAmount;
        // The instance passed here is always a fresh one from CreateComponent, so the replaced
        // event fires even when every value matches the old ones. Calling this every tick will
        // therefore wake reactive systems watching EffectState every tick.
        ReplaceComponent(index, component);
    }

    // Entitas RemoveComponent throws when the slot is empty, so guard with hasEffectState. The
    // removed instance returns to the pool and can reappear from a later CreateComponent call.
    public void RemoveEffectState() {
        RemoveComponent(ServerComponentsLookup.EffectState);
    }

    // Throws if EntityIdentity is absent; check hasEntityIdentity first.
    public EntityIdentityComponent entityIdentity { get { return (EntityIdentityComponent)GetComponent(ServerComponentsLookup.EntityIdentity); } }
    public bool hasEntityIdentity { get { return HasComponent(ServerComponentsLookup.EntityIdentity); } }

    // Stores a single CcgEntityId, the same id type EffectState uses for its victim. Adding a
    // second time throws, so changing the id on an entity that already has one needs
    // ReplaceEntityIdentity.
    public void AddEntityIdentity(CcgEntityId newValue) {
        var index = ServerComponentsLookup.EntityIdentity;
        var component = (EntityIdentityComponent)CreateComponent(index, typeof(EntityIdentityComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Works with or without an existing identity. It always installs a new instance, so listeners
    // on EntityIdentity see a replace even when the id is unchanged.
    public void ReplaceEntityIdentity(CcgEntityId newValue) {
        var index = ServerComponentsLookup.EntityIdentity;
        var component = (EntityIdentityComponent)CreateComponent(index, typeof(EntityIdentityComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    // Throws when no EntityIdentity is present.
    public void RemoveEntityIdentity() {
        RemoveComponent(ServerComponentsLookup.EntityIdentity);
    }

    // Throws if FfaGameFinished is absent; check hasFfaGameFinished first.
    public FfaGameFinishedComponent ffaGameFinished { get { return (FfaGameFinishedComponent)GetComponent(ServerComponentsLookup.FfaGameFinished); } }
    public bool hasFfaGameFinished { get { return HasComponent(ServerComponentsLookup.FfaGameFinished); } }

    // The component holds only the winner's CcgActorId. Because Add throws when the component is
    // already there, a second finish report on the same entity must go through
    // ReplaceFfaGameFinished.
    public void AddFfaGameFinished(CcgActorId newWinner) {
        var index = ServerComponentsLookup.FfaGameFinished;
        var component = (FfaGameFinishedComponent)CreateComponent(index, typeof(FfaGameFinishedComponent));
        component.winner = newWinner;
        AddComponent(index, component);
    }

    // Overwrites the stored winner, or adds the component if it was missing, and raises the
    // matching Entitas event.
    public void ReplaceFfaGameFinished(CcgActorId newWinner) {
        var index = ServerComponentsLookup.FfaGameFinished;
        var component = (FfaGameFinishedComponent)CreateComponent(index, typeof(FfaGameFinishedComponent));
        component.winner = newWinner;
        ReplaceComponent(index, component);
    }

    public void RemoveFfaGameFinished() {
        RemoveComponent(ServerComponentsLookup.FfaGameFinished);
    }

    // Throws if Game is absent; check hasGame first.
    public GameComponent game { get { return (GameComponent)GetComponent(ServerComponentsLookup.Game); } }
    public bool hasGame { get { return HasComponent(ServerComponentsLookup.Game); } }

    // Stores the id, the two strings and the two flags exactly as given; neither string is checked
    // for null or empty here. Add throws if a Game component is already attached.
    public void AddGame(GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var index = ServerComponentsLookup.Game;
        var component = (GameComponent)CreateComponent(index, typeof(GameComponent));
        component.id = newId;
        component.gameMode = newGameMode;
        component.map = newMap;
        component.metaDataReceived = newMetaDataReceived;
        component.initialDataReceived = newInitialDataReceived;
        AddComponent(index, component);
    }

    // Takes all five values, because a new instance replaces the whole component. To flip only one
    // flag, a caller must pass the current id, mode, map and other flag back in, or those fields
    // take whatever is passed.
    public void ReplaceGame(GameId newId, string newGameMode, string newMap, bool newMetaDataReceived, bool newInitialDataReceived) {
        var index = ServerComponentsLookup.Game;
        var component = (GameComponent)CreateComponent(index, typeof(GameComponent));
        component.id = newId;
        component.gameMode = newGameMode;
        component.map = newMap;
        component.metaDataReceived = newMetaDataReceived;
        component.initialDataReceived = newInitialDataReceived;
        ReplaceComponent(index, component);
    }

    public void RemoveGame() {
        RemoveComponent(ServerComponentsLookup.Game);
    }

    // Throws if GameState is absent; check hasGameState first.
    public GameStateComponent gameState { get { return (GameStateComponent)GetComponent(ServerComponentsLookup.GameState); } }
    public bool hasGameState { get { return HasComponent(ServerComponentsLookup.GameState); } }

    // Attaches the first state. Once a GameState exists, Add throws, so later state changes go
    // through ReplaceGameState.
    public void AddGameState(GameStates newState) {
        var index = ServerComponentsLookup.GameState;
        var component = (GameStateComponent)CreateComponent(index, typeof(GameStateComponent));
        component.state = newState;
        AddComponent(index, component);
    }

    // Moves the entity to a new state. Listeners watching GameState get a replaced event even if
    // the state is the same as before.
    public void ReplaceGameState(GameStates newState) {
        var index = ServerComponentsLookup.GameState;
        var component = (GameStateComponent)CreateComponent(index, typeof(GameStateComponent));
        component.state = newState;
        ReplaceComponent(index, component);
    }

    public void RemoveGameState() {
        RemoveComponent(ServerComponentsLookup.GameState);
    }

    // Throws if GameTime is absent; check hasGameTime first.
    public GameTimeComponent gameTime { get { return (GameTimeComponent)GetComponent(ServerComponentsLookup.GameTime); } }
    public bool hasGameTime { get { return HasComponent(ServerComponentsLookup.GameTime); } }

    // Both values are stored as given; nothing here ties timeFromStart to gameDuration or stops it
    // from exceeding the duration.
    public void AddGameTime(FloatField newTimeFromStart, FloatField newGameDuration) {
        var index = ServerComponentsLookup.GameTime;
        var component = (GameTimeComponent)CreateComponent(index, typeof(GameTimeComponent));
        component.timeFromStart = newTimeFromStart;
        component.gameDuration = newGameDuration;
        AddComponent(index, component);
    }

    // Both fields must be passed on each update, since the old instance is discarded. Updating
    // only the elapsed time still means passing the current gameDuration back in.
    public void ReplaceGameTime(FloatField newTimeFromStart, FloatField newGameDuration) {
        var index = ServerComponentsLookup.GameTime;
        var component = (GameTimeComponent)CreateComponent(index, typeof(GameTimeComponent));
        component.timeFromStart = newTimeFromStart;
        component.gameDuration = newGameDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveGameTime() {
        RemoveComponent(ServerComponentsLookup.GameTime);
    }

    // Throws if GrantBeaconPointsToTeamGlobalEvent is absent; check the has-flag first.
    public GrantBeaconPointsToTeamGlobalEventComponent grantBeaconPointsToTeamGlobalEvent { get { return (GrantBeaconPointsToTeamGlobalEventComponent)GetComponent(ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent); } }
    public bool hasGrantBeaconPointsToTeamGlobalEvent { get { return HasComponent(ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent); } }

    // Stores the number of points as passed, with no range check, and attaches it. Listeners fire
    // on attach, so the amount is already set when they read it.
    public void AddGrantBeaconPointsToTeamGlobalEvent(IntField newPointsAmount) {
        var index = ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent;
        var component = (GrantBeaconPointsToTeamGlobalEventComponent)CreateComponent(index, typeof(GrantBeaconPointsToTeamGlobalEventComponent));
        component.pointsAmount = newPointsAmount;
        AddComponent(index, component);
    }

    // Adds or swaps in a new instance carrying the new amount and raises the matching Entitas
    // event.
    public void ReplaceGrantBeaconPointsToTeamGlobalEvent(IntField newPointsAmount) {
        var index = ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent;
        var component = (GrantBeaconPointsToTeamGlobalEventComponent)CreateComponent(index, typeof(GrantBeaconPointsToTeamGlobalEventComponent));
        component.pointsAmount = newPointsAmount;
        ReplaceComponent(index, component);
    }

    public void RemoveGrantBeaconPointsToTeamGlobalEvent() {
        RemoveComponent(ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent);
    }

    // Throws if HankAbility is absent; check hasHankAbility first.
    public HankAbilityComponent hankAbility { get { return (HankAbilityComponent)GetComponent(ServerComponentsLookup.HankAbility); } }
    public bool hasHankAbility { get { return HasComponent(ServerComponentsLookup.HankAbility); } }

    // Stores the ability's duration, cooldown, stop time, temporary health, speed factor and
    // absorber id together in one component. Add throws if HankAbility is already present.
    public void AddHankAbility(FloatField newDuration, FloatField newCooldown, FloatField newStopTime, IntField newTemporaryHp, FloatField newSpeedFactor, CcgEntityId newAbsorberId) {
        var index = ServerComponentsLookup.HankAbility;
        var component = (HankAbilityComponent)CreateComponent(index, typeof(HankAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.stopTime = newStopTime;
        component.temporaryHp = newTemporaryHp;
        component.speedFactor = newSpeedFactor;
        component.absorberId = newAbsorberId;
        AddComponent(index, component);
    }

    // All six values are required, because the old instance is replaced whole. Changing only
    // stopTime still means passing the other five current values back in.
    public void ReplaceHankAbility(FloatField newDuration, FloatField newCooldown, FloatField newStopTime, IntField newTemporaryHp, FloatField newSpeedFactor, CcgEntityId newAbsorberId) {
        var index = ServerComponentsLookup.HankAbility;
        var component = (HankAbilityComponent)CreateComponent(index, typeof(HankAbilityComponent));
        component.duration = newDuration;
        component.cooldown = newCooldown;
        component.stopTime = newStopTime;
        component.temporaryHp = newTemporaryHp;
        component.speedFactor = newSpeedFactor;
        component.absorberId = newAbsorberId;
        ReplaceComponent(index, component);
    }

    public void RemoveHankAbility() {
        RemoveComponent(ServerComponentsLookup.HankAbility);
    }

    // Throws if Health is absent; check hasHealth first.
    public HealthComponent health { get { return (HealthComponent)GetComponent(ServerComponentsLookup.Health); } }
    public bool hasHealth { get { return HasComponent(ServerComponentsLookup.Health); } }

    // Health is unsigned and cannot hold a negative value. Code that subtracts damage must clamp
    // at zero before passing the result in, since unchecked uint arithmetic wraps: for example, 5
    // minus 10 becomes 4294967291.
    public void AddHealth(uint newValue) {
        var index = ServerComponentsLookup.Health;
        var component = (HealthComponent)CreateComponent(index, typeof(HealthComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Each health change installs a new instance and raises a replaced event. Systems reacting to
    // Health therefore run once per call, even for an unchanged value.
    public void ReplaceHealth(uint newValue) {
        var index = ServerComponentsLookup.Health;
        var component = (HealthComponent)CreateComponent(index, typeof(HealthComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealth() {
        RemoveComponent(ServerComponentsLookup.Health);
    }

    // Throws if HealthKind is absent; check hasHealthKind first.
    public HealthKindComponent healthKind { get { return (HealthKindComponent)GetComponent(ServerComponentsLookup.HealthKind); } }
    public bool hasHealthKind { get { return HasComponent(ServerComponentsLookup.HealthKind); } }

    // Attaches a HealthKind enum value unchanged. Add throws if one is already present.
    public void AddHealthKind(HealthKind newValue) {
        var index = ServerComponentsLookup.HealthKind;
        var component = (HealthKindComponent)CreateComponent(index, typeof(HealthKindComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHealthKind(HealthKind newValue) {
        var index = ServerComponentsLookup.HealthKind;
        var component = (HealthKindComponent)CreateComponent(index, typeof(HealthKindComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthKind() {
        RemoveComponent(ServerComponentsLookup.HealthKind);
    }

    // Throws if HealthRegenStatistic is absent; check the has-flag first.
    public HealthRegenStatisticComponent healthRegenStatistic { get { return (HealthRegenStatisticComponent)GetComponent(ServerComponentsLookup.HealthRegenStatistic); } }
    public bool hasHealthRegenStatistic { get { return HasComponent(ServerComponentsLookup.HealthRegenStatistic); } }

    // Stores an unsigned counter as given. Any accumulation happens in the caller, which reads
    // value, adds to it and passes the sum to ReplaceHealthRegenStatistic.
    public void AddHealthRegenStatistic(uint newValue) {
        var index = ServerComponentsLookup.HealthRegenStatistic;
        var component = (HealthRegenStatisticComponent)CreateComponent(index, typeof(HealthRegenStatisticComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHealthRegenStatistic(uint newValue) {
        var index = ServerComponentsLookup.HealthRegenStatistic;
        var component = (HealthRegenStatisticComponent)CreateComponent(index, typeof(HealthRegenStatisticComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthRegenStatistic() {
        RemoveComponent(ServerComponentsLookup.HealthRegenStatistic);
    }

    // Throws if HealthRegenerationActivateBorder is absent; check the has-flag first.
    public HealthRegenerationActivateBorderComponent healthRegenerationActivateBorder { get { return (HealthRegenerationActivateBorderComponent)GetComponent(ServerComponentsLookup.HealthRegenerationActivateBorder); } }
    public bool hasHealthRegenerationActivateBorder { get { return HasComponent(ServerComponentsLookup.HealthRegenerationActivateBorder); } }

    // Stores a single unsigned threshold exactly as passed, with no range check. Add throws if the
    // component already exists.
    public void AddHealthRegenerationActivateBorder(uint newValue) {
        var index = ServerComponentsLookup.HealthRegenerationActivateBorder;
        var component = (HealthRegenerationActivateBorderComponent)CreateComponent(index, typeof(HealthRegenerationActivateBorderComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceHealthRegenerationActivateBorder(uint newValue) {
        var index = ServerComponentsLookup.HealthRegenerationActivateBorder;
        var component = (HealthRegenerationActivateBorderComponent)CreateComponent(index, typeof(HealthRegenerationActivateBorderComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthRegenerationActivateBorder() {
        RemoveComponent(ServerComponentsLookup.HealthRegenerationActivateBorder);
    }

    // Throws if HealthRegenerationActive is absent; check the has-flag first.
    public HealthRegenerationActiveComponent healthRegenerationActive { get { return (HealthRegenerationActiveComponent)GetComponent(ServerComponentsLookup.HealthRegenerationActive); } }
    public bool hasHealthRegenerationActive { get { return HasComponent(ServerComponentsLookup.HealthRegenerationActive); } }

    // Holds one float. Presence of the component can itself be tested through
    // hasHealthRegenerationActive, separately from the value it carries.
    public void AddHealthRegenerationActive(float newValue) {
        var index = ServerComponentsLookup.HealthRegenerationActive;
        var component = (HealthRegenerationActiveComponent)CreateComponent(index, typeof(HealthRegenerationActiveComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    // Replaces the float with a new instance, adding the component if it was missing, and raises
    // the matching Entitas event.
    public void ReplaceHealthRegenerationActive(float newValue) {
        var index = ServerComponentsLookup.HealthRegenerationActive;
        var component = (HealthRegenerationActiveComponent)CreateComponent(index, typeof(HealthRegenerationActiveComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveHealthRegenerationActive() {
        RemoveComponent(ServerComponentsLookup.HealthRegenerationActive);
    }

    // Throws if HealthRegeneration is absent; check hasHealthRegeneration first.
    public HealthRegenerationComponent healthRegeneration { get { return (HealthRegenerationComponent)GetComponent(ServerComponentsLookup.HealthRegeneration); } }
    public bool hasHealthRegeneration { get { return HasComponent(ServerComponentsLookup.HealthRegeneration); } }

    // Stores a health amount and a tick time as given. Nothing here rejects a zero or negative
    // tick time, so callers must pass a usable value. Add throws when the component is already
    // present.
    public void AddHealthRegeneration(UintField newHealth, FloatField newTickTime) {
        var index = ServerComponentsLookup.HealthRegeneration;
        var component = (HealthRegenerationComponent)CreateComponent(index, typeof(HealthRegenerationComponent));
        component.health = newHealth;
        component.tickTime = newTickTime;
        // Attaching after both fields are set means listeners on HealthRegeneration never see an
        // instance with one field still holding pooled data.
        AddComponent(index, component);
    }
}
