public sealed partial class ServerEntity {

    // Statistics
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent beaconDefendedStatistic { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent)GetComponent(ServerComponentsLookup.BeaconDefendedStatistic); } }
    public bool hasBeaconDefendedStatistic { get { return HasComponent(ServerComponentsLookup.BeaconDefendedStatistic); } }

    /// <summary>
    /// Differs from ReplaceBeaconDefendedStatistic only in its last call, AddComponent instead of
    /// ReplaceComponent. Both fill the component the same way, so a change to the fields must be
    /// made in both methods.
    /// </summary>
    public void AddBeaconDefendedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DamageSourceInfo, uint> newStatistics) {
        // The getter, has-check, Add, Replace and Remove for this component all reach slot 193
        // through ServerComponentsLookup.BeaconDefendedStatistic.
        var index = ServerComponentsLookup.BeaconDefendedStatistic;
        // CreateComponent receives both the slot and the component type, and the result is cast
        // back to that same type. If the type argument and the cast ever named different types,
        // the cast would fail at run time.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent));
        // Nothing here checks that newTotal matches the dictionary's values. A total of 5 with
        // entries worth 2 and 2 is stored as given, so any agreement between the two is up to the
        // caller.
        component.total = newTotal;
        component.statistics = newStatistics;
        // The fields are set before this call, so AddComponent receives a component that is
        // already filled in rather than one still holding its previous field values.
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new component and fills it, rather than editing the one already on the entity
    /// through the beaconDefendedStatistic getter. Callers therefore pass the full set of values
    /// each time, not just the ones that changed.
    /// </summary>
    public void ReplaceBeaconDefendedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.DamageSourceInfo, uint> newStatistics) {
        var index = ServerComponentsLookup.BeaconDefendedStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconDefendedStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        // Hands the freshly filled component to ReplaceComponent under the same lookup slot used
        // by the getter and by AddBeaconDefendedStatistic.
        ReplaceComponent(index, component);
    }

    public void RemoveBeaconDefendedStatistic() {
        // Only the slot index is passed, so removal does not depend on the component's contents.
        RemoveComponent(ServerComponentsLookup.BeaconDefendedStatistic);
    }

    /// <summary>
    /// The getter casts whatever GetComponent returns for the BeaconNeutralizedStatistic slot, so
    /// the cast relies on that slot holding a BeaconNeutralizedStatisticComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent beaconNeutralizedStatistic { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent)GetComponent(ServerComponentsLookup.BeaconNeutralizedStatistic); } }
    public bool hasBeaconNeutralizedStatistic { get { return HasComponent(ServerComponentsLookup.BeaconNeutralizedStatistic); } }

    /// <summary>
    /// Same shape as AddBeaconDefendedStatistic, but the dictionary here is keyed by BlueprintId
    /// instead of DamageSourceInfo. The total is stored as passed, with no check against the
    /// dictionary's values.
    /// </summary>
    public void AddBeaconNeutralizedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.BeaconNeutralizedStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        // All fields are assigned before the component is attached with AddComponent.
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces by building a new filled component instead of mutating the current one, so both
    /// total and statistics must be supplied on every call.
    /// </summary>
    public void ReplaceBeaconNeutralizedStatistic(uint newTotal, System.Collections.Generic.Dictionary<Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId, uint> newStatistics) {
        var index = ServerComponentsLookup.BeaconNeutralizedStatistic;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics.BeaconNeutralizedStatisticComponent));
        component.total = newTotal;
        component.statistics = newStatistics;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BeaconNeutralizedStatistic slot by index alone.
    /// </summary>
    public void RemoveBeaconNeutralizedStatistic() {
        RemoveComponent(ServerComponentsLookup.BeaconNeutralizedStatistic);
    }

    // Teams
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent beaconRushGameState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent)GetComponent(ServerComponentsLookup.BeaconRushGameState); } }
    /// <summary>
    /// Presence check for the BeaconRushGameState slot, used by the beaconRushGameState getter's
    /// cast.
    /// </summary>
    public bool hasBeaconRushGameState { get { return HasComponent(ServerComponentsLookup.BeaconRushGameState); } }

    /// <summary>
    /// Stores the two team point values as floats exactly as passed. No clamping or rounding
    /// happens here, so a caller passing 12.5 and 0 gets exactly those values in teamAPoints and
    /// teamBPoints.
    /// </summary>
    public void AddBeaconRushGameState(float newTeamAPoints, float newTeamBPoints) {
        var index = ServerComponentsLookup.BeaconRushGameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent));
        component.teamAPoints = newTeamAPoints;
        component.teamBPoints = newTeamBPoints;
        // AddComponent receives a component whose two point fields are already set.
        AddComponent(index, component);
    }

    /// <summary>
    /// To change one team's points, the caller must still pass the other team's current value. For
    /// example, raising team A from 10 to 11 while team B has 7 means calling
    /// ReplaceBeaconRushGameState(11, 7), since both fields are rewritten.
    /// </summary>
    public void ReplaceBeaconRushGameState(float newTeamAPoints, float newTeamBPoints) {
        var index = ServerComponentsLookup.BeaconRushGameState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameStateComponent));
        component.teamAPoints = newTeamAPoints;
        component.teamBPoints = newTeamBPoints;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the BeaconRushGameState slot by its lookup index.
    /// </summary>
    public void RemoveBeaconRushGameState() {
        RemoveComponent(ServerComponentsLookup.BeaconRushGameState);
    }

    // Beacons
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent beaconState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent)GetComponent(ServerComponentsLookup.BeaconState); } }
    /// <summary>
    /// Tests for a BeaconStateComponent in the BeaconState slot, which the beaconState getter then
    /// casts.
    /// </summary>
    public bool hasBeaconState { get { return HasComponent(ServerComponentsLookup.BeaconState); } }

    /// <summary>
    /// Owner and invader are both Maybe&lt;Team&gt;, so a beacon can be stored with no owner, no
    /// invader, or either one, alongside its float points.
    /// </summary>
    public void AddBeaconState(float newPoints, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team> newOwner, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team> newInvader) {
        var index = ServerComponentsLookup.BeaconState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent));
        component.points = newPoints;
        component.owner = newOwner;
        // The invader is stored independently of the owner. Nothing here stops owner and invader
        // from naming the same team.
        component.invader = newInvader;
        // points, owner and invader are all set before AddComponent sees the component.
        AddComponent(index, component);
    }

    /// <summary>
    /// Like the other Replace methods, this takes every field again. Updating only points still
    /// requires passing the current owner and invader, or they are overwritten.
    /// </summary>
    public void ReplaceBeaconState(float newPoints, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team> newOwner, Talvitec.Meta.Engine.Core.Commons.Maybe<Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams.Team> newInvader) {
        var index = ServerComponentsLookup.BeaconState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconStateComponent));
        component.points = newPoints;
        component.owner = newOwner;
        component.invader = newInvader;
        // ReplaceComponent receives a new component carrying all three values.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BeaconState slot by index.
    /// </summary>
    public void RemoveBeaconState() {
        RemoveComponent(ServerComponentsLookup.BeaconState);
    }

    // Bosses
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent bigTurretBoss { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)GetComponent(ServerComponentsLookup.BigTurretBoss); } }
    /// <summary>
    /// Presence check for the BigTurretBoss slot, which holds the boss's setup values.
    /// </summary>
    public bool hasBigTurretBoss { get { return HasComponent(ServerComponentsLookup.BigTurretBoss); } }

    /// <summary>
    /// Takes eleven replicated field wrappers and copies each into the component under a matching
    /// name. The parameter order matters because several adjacent parameters share a type:
    /// newHitPoints, newHitPointsRegeneratePerTick, newRegenerationSegments, newScoreForDamage and
    /// newScoreForKill are all UintField, so swapped arguments would still compile.
    /// </summary>
    public void AddBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = ServerComponentsLookup.BigTurretBoss;
        // The cast back to BigTurretBossComponent matches the type handed to CreateComponent for
        // this slot.
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent));
        component.modelAssetName = newModelAssetName;
        component.aiAssetName = newAiAssetName;
        component.initialPosition = newInitialPosition;
        component.initialDirection = newInitialDirection;
        component.hitPoints = newHitPoints;
        // The regeneration tick time is a FloatField, while the per-tick amount and segment count
        // are UintField. The order of these three parameters must be kept in step with callers.
        component.hitPointsRegenerateTickTime = newHitPointsRegenerateTickTime;
        component.hitPointsRegeneratePerTick = newHitPointsRegeneratePerTick;
        component.regenerationSegments = newRegenerationSegments;
        component.scoreForDamage = newScoreForDamage;
        component.scoreForKill = newScoreForKill;
        component.name = newName;
        // All eleven fields are set before the component is attached.
        AddComponent(index, component);
    }

    /// <summary>
    /// Repeats the Add assignments field for field, then ends with ReplaceComponent instead of
    /// AddComponent. A new field added to the component must be set in both methods.
    /// </summary>
    public void ReplaceBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = ServerComponentsLookup.BigTurretBoss;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent));
        component.modelAssetName = newModelAssetName;
        component.aiAssetName = newAiAssetName;
        component.initialPosition = newInitialPosition;
        component.initialDirection = newInitialDirection;
        component.hitPoints = newHitPoints;
        component.hitPointsRegenerateTickTime = newHitPointsRegenerateTickTime;
        component.hitPointsRegeneratePerTick = newHitPointsRegeneratePerTick;
        component.regenerationSegments = newRegenerationSegments;
        component.scoreForDamage = newScoreForDamage;
        component.scoreForKill = newScoreForKill;
        component.name = newName;
        // ReplaceComponent receives a fully rebuilt component, so any field left out of the call
        // list above would carry whatever value CreateComponent's instance already had.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BigTurretBoss slot by index.
    /// </summary>
    public void RemoveBigTurretBoss() {
        RemoveComponent(ServerComponentsLookup.BigTurretBoss);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent bigTurretBossState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)GetComponent(ServerComponentsLookup.BigTurretBossState); } }
    /// <summary>
    /// Presence check for the BigTurretBossState slot, which holds a single BigTurretBossState
    /// value.
    /// </summary>
    public bool hasBigTurretBossState { get { return HasComponent(ServerComponentsLookup.BigTurretBossState); } }

    /// <summary>
    /// Wraps one BigTurretBossState value in its component and attaches it.
    /// </summary>
    public void AddBigTurretBossState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossState newValue) {
        var index = ServerComponentsLookup.BigTurretBossState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swapping the state builds a new component carrying only the new value, which
    /// ReplaceComponent then puts in the slot.
    /// </summary>
    public void ReplaceBigTurretBossState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossState newValue) {
        var index = ServerComponentsLookup.BigTurretBossState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BigTurretBossState slot by index.
    /// </summary>
    public void RemoveBigTurretBossState() {
        RemoveComponent(ServerComponentsLookup.BigTurretBossState);
    }

    // ContestZone
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent blockedMapArea { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)GetComponent(ServerComponentsLookup.BlockedMapArea); } }
    /// <summary>
    /// Presence check for the BlockedMapArea slot.
    /// </summary>
    public bool hasBlockedMapArea { get { return HasComponent(ServerComponentsLookup.BlockedMapArea); } }

    /// <summary>
    /// Stores a single StringField id. Nothing here validates the id or checks it against other
    /// entities.
    /// </summary>
    public void AddBlockedMapArea(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newId) {
        var index = ServerComponentsLookup.BlockedMapArea;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing the id builds a new component rather than editing the current one's id field.
    /// </summary>
    public void ReplaceBlockedMapArea(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newId) {
        var index = ServerComponentsLookup.BlockedMapArea;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone.BlockedMapAreaComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BlockedMapArea slot by index.
    /// </summary>
    public void RemoveBlockedMapArea() {
        RemoveComponent(ServerComponentsLookup.BlockedMapArea);
    }

    // Physics
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent bodyRotation { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)GetComponent(ServerComponentsLookup.BodyRotation); } }
    /// <summary>
    /// Presence check for the BodyRotation slot.
    /// </summary>
    public bool hasBodyRotation { get { return HasComponent(ServerComponentsLookup.BodyRotation); } }

    /// <summary>
    /// Stores a Quaternion as given. No normalisation is done here, so callers own keeping it a
    /// valid rotation.
    /// </summary>
    public void AddBodyRotation(UnityEngine.Quaternion newValue) {
        var index = ServerComponentsLookup.BodyRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each rotation update creates a fresh component and passes it to ReplaceComponent, not a
    /// write into the existing component's value.
    /// </summary>
    public void ReplaceBodyRotation(UnityEngine.Quaternion newValue) {
        var index = ServerComponentsLookup.BodyRotation;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.BodyRotationComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BodyRotation slot by index.
    /// </summary>
    public void RemoveBodyRotation() {
        RemoveComponent(ServerComponentsLookup.BodyRotation);
    }

    /// <summary>
    /// A flag-style component with no data: its presence in the BossActive slot is the value, so
    /// the getter is just HasComponent.
    /// </summary>
    public bool isBossActive {
        get { return HasComponent(ServerComponentsLookup.BossActive); }
        set {
            // The comparison makes the setter do nothing when the flag already has the requested
            // value. Setting true twice adds once, and setting false on an entity without the flag
            // never calls RemoveComponent.
            if (value != isBossActive) {
                var index = ServerComponentsLookup.BossActive;
                if (value) {
                    // The pool is read only on the adding path, since removal needs no instance.
                    var componentPool = GetComponentPool(index);
                    // Reuses a pooled instance when the pool holds one; with a Count of 0 it falls
                    // back to the bossActiveComponent instance instead of creating a new one.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : bossActiveComponent;

                    // Added without setting any fields, since the flag component is attached only
                    // for its presence.
                    AddComponent(index, component);
                } else {
                    // Reached only when value is false and the flag was present, because of the
                    // comparison guarding this block.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Presence check target for the BossDamageRewardState slot, holding a ListOfInt of team
    /// segment ownership.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent bossDamageRewardState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent)GetComponent(ServerComponentsLookup.BossDamageRewardState); } }
    public bool hasBossDamageRewardState { get { return HasComponent(ServerComponentsLookup.BossDamageRewardState); } }

    /// <summary>
    /// Stores the ListOfInt under teamSegmentOwnership as passed. Its length is not checked here
    /// against any segment count such as BigTurretBoss's regenerationSegments.
    /// </summary>
    public void AddBossDamageRewardState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt newTeamSegmentOwnership) {
        var index = ServerComponentsLookup.BossDamageRewardState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent));
        component.teamSegmentOwnership = newTeamSegmentOwnership;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing builds a new component around the given list, so a changed ownership list is put
    /// in place through ReplaceComponent.
    /// </summary>
    public void ReplaceBossDamageRewardState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.ListOfInt newTeamSegmentOwnership) {
        var index = ServerComponentsLookup.BossDamageRewardState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDamageRewardStateComponent));
        component.teamSegmentOwnership = newTeamSegmentOwnership;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BossDamageRewardState slot by index.
    /// </summary>
    public void RemoveBossDamageRewardState() {
        RemoveComponent(ServerComponentsLookup.BossDamageRewardState);
    }

    /// <summary>
    /// The getter casts the BossDeathStateServer slot's content to BossDeathStateServerComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent bossDeathStateServer { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent)GetComponent(ServerComponentsLookup.BossDeathStateServer); } }
    public bool hasBossDeathStateServer { get { return HasComponent(ServerComponentsLookup.BossDeathStateServer); } }

    /// <summary>
    /// Records a FloatField time of death and a StringField settings id together on one component.
    /// </summary>
    public void AddBossDeathStateServer(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTimeOfDeath, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newSettingsId) {
        var index = ServerComponentsLookup.BossDeathStateServer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent));
        component.timeOfDeath = newTimeOfDeath;
        component.settingsId = newSettingsId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both fields are supplied again on replacement; passing a new time of death alone is not
    /// possible.
    /// </summary>
    public void ReplaceBossDeathStateServer(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newTimeOfDeath, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newSettingsId) {
        var index = ServerComponentsLookup.BossDeathStateServer;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BossDeathStateServerComponent));
        component.timeOfDeath = newTimeOfDeath;
        component.settingsId = newSettingsId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the BossDeathStateServer slot by index.
    /// </summary>
    public void RemoveBossDeathStateServer() {
        RemoveComponent(ServerComponentsLookup.BossDeathStateServer);
    }

    /// <summary>
    /// Another presence-only flag, read through HasComponent on the BossTargetingEnabled slot.
    /// </summary>
    public bool isBossTargetingEnabled {
        get { return HasComponent(ServerComponentsLookup.BossTargetingEnabled); }
        set {
            // Unchanged values return without touching the entity, so repeated assignments do not
            // add or remove the component twice.
            if (value != isBossTargetingEnabled) {
                var index = ServerComponentsLookup.BossTargetingEnabled;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // Pops a pooled instance if any exist; otherwise bossTargetingEnabledComponent
                    // is used.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : bossTargetingEnabledComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Presence-only flag on the BotCharacterSpawner slot, toggled by assigning true or false.
    /// </summary>
    public bool isBotCharacterSpawner {
        get { return HasComponent(ServerComponentsLookup.BotCharacterSpawner); }
        set {
            // Guards against redundant add or remove, the same way as the other flag setters.
            if (value != isBotCharacterSpawner) {
                var index = ServerComponentsLookup.BotCharacterSpawner;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // An empty pool leads to botCharacterSpawnerComponent being attached instead
                    // of a popped instance.
                    var component = (componentPool.Count > 0) ? componentPool.Pop() : botCharacterSpawnerComponent;

                    AddComponent(index, component);
                } else {
                    // Runs only when turning the flag off from on.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Getter for the Bot slot, cast to BotComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent bot { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)GetComponent(ServerComponentsLookup.Bot); } }
    public bool hasBot { get { return HasComponent(ServerComponentsLookup.Bot); } }

    /// <summary>
    /// dropTeamName is a Maybe&lt;string&gt;, so a bot can be stored with or without a drop team
    /// name.
    /// </summary>
    public void AddBot(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newDropTeamName) {
        var index = ServerComponentsLookup.Bot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent));
        component.dropTeamName = newDropTeamName;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing builds a new BotComponent with the given Maybe&lt;string&gt;, so a bot can be
    /// switched between having and lacking a drop team name.
    /// </summary>
    public void ReplaceBot(Talvitec.Meta.Engine.Core.Commons.Maybe<string> newDropTeamName) {
        var index = ServerComponentsLookup.Bot;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.BotComponent));
        component.dropTeamName = newDropTeamName;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes the Bot slot by index.
    /// </summary>
    public void RemoveBot() {
        RemoveComponent(ServerComponentsLookup.Bot);
    }
}
