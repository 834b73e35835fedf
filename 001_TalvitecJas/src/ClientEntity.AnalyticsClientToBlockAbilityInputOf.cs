  /*
   * Gives ClientEntity typed access to its components in the Entitas client context. Each data
   * component gets a getter, a has check and Add, Replace and Remove methods, and each flag
   * component gets a single bool property. Every member finds its slot through
   * ClientComponentsLookup and leaves storage, pooling and change events to the Entitas Entity
   * base methods. Add and Replace build an instance with CreateComponent and set each of its
   * fields before storing it. Add expects the slot to be empty, Replace works either way, and
   * Remove expects the slot to be filled.
   */
  using System;
  using Entitas;
  using Entitas.CodeGeneration.Attributes;

  public sealed partial class ClientEntity {

    /// <summary>
    /// Stores only the client reference, passed as given, and a null reference is not rejected
    /// here. Like every Add method in this class, it fails if the entity already holds this
    /// component, so use ReplaceAnalyticsClient when it may already be present.
    /// </summary>
    public void AddAnalyticsClient(Talvitec.Analytics.Client.IAnalyticsClient newAnalyticsClient) {
        var index = ClientComponentsLookup.AnalyticsClient;
        // CreateComponent may hand back an instance from this index's pool that still carries
        // values from an earlier owner. That is why each field is written explicitly on the next
        // lines rather than left at its default.
        var component = (Talvitec.Jas.Shared.AnalyticsClientComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.AnalyticsClientComponent));
        component.analyticsClient = newAnalyticsClient;
        // The field is set before AddComponent because adding raises the entity's component-added
        // event. Groups and reactive systems may read the component at that moment, so it must
        // already be complete.
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceComponent adds the component when it is missing; otherwise it stores this new
    /// instance and returns the old one to the pool. Code holding a reference to the old component
    /// should drop it after this call, because the pool may reuse that instance.
    /// </summary>
    public void ReplaceAnalyticsClient(Talvitec.Analytics.Client.IAnalyticsClient newAnalyticsClient) {
        var index = ClientComponentsLookup.AnalyticsClient;
        var component = (Talvitec.Jas.Shared.AnalyticsClientComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.AnalyticsClientComponent));
        component.analyticsClient = newAnalyticsClient;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// RemoveComponent fails when the slot is empty, so callers unsure of the entity's state must
    /// test for the component first. The removed instance goes back to the pool for a later
    /// CreateComponent.
    /// </summary>
    public void RemoveAnalyticsClient() {
        RemoveComponent(ClientComponentsLookup.AnalyticsClient);
    }

    /// <summary>
    /// The index 168 must be the same in the getter, the has check and the add, replace and
    /// remove methods. A single mismatch reads one slot and writes another. GetComponent throws on
    /// an empty slot, so test hasAnimatableObject before reading.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent animatableObject { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)GetComponent(ClientComponentsLookup.AnimatableObject); } }
    public bool hasAnimatableObject { get { return HasComponent(ClientComponentsLookup.AnimatableObject); } }

    /// <summary>
    /// The id string is stored exactly as passed, including null or empty; nothing here validates
    /// it.
    /// </summary>
    public void AddAnimatableObject(string newId) {
        var index = ClientComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a fresh instance with the new id, so listeners get a replaced event even if the id
    /// is equal to the old one.
    /// </summary>
    public void ReplaceAnimatableObject(string newId) {
        var index = ClientComponentsLookup.AnimatableObject;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment.AnimatableObjectComponent));
        component.id = newId;
        ReplaceComponent(index, component);
    }

    public void RemoveAnimatableObject() {
        RemoveComponent(ClientComponentsLookup.AnimatableObject);
    }

    /// <summary>
    /// Returns the live stored instance. Writing to its fields changes entity state without raising
    /// any event, so changes other systems must notice go through ReplaceAnimatorStateView.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent animatorStateView { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent)GetComponent(ClientComponentsLookup.AnimatorStateView); } }
    public bool hasAnimatorStateView { get { return HasComponent(ClientComponentsLookup.AnimatorStateView); } }

    /// <summary>
    /// The view and the last applied command index are set together, so listeners never see a view
    /// without its index. The index is a uint, so it has no negative values.
    /// </summary>
    public void AddAnimatorStateView(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.IAnimatorStateView newView, uint newLastAppliedCommandIdx) {
        var index = ClientComponentsLookup.AnimatorStateView;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent));
        component.view = newView;
        component.lastAppliedCommandIdx = newLastAppliedCommandIdx;
        AddComponent(index, component);
    }

    /// <summary>
    /// Arguments are evaluated before the old component is swapped out, so a call such as
    /// ReplaceAnimatorStateView(animatorStateView.view, animatorStateView.lastAppliedCommandIdx +
    /// 1) safely reads the old values. For example, an index of 4 becomes 5 while the view stays
    /// the same.
    /// </summary>
    public void ReplaceAnimatorStateView(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.IAnimatorStateView newView, uint newLastAppliedCommandIdx) {
        var index = ClientComponentsLookup.AnimatorStateView;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewComponent));
        component.view = newView;
        component.lastAppliedCommandIdx = newLastAppliedCommandIdx;
        ReplaceComponent(index, component);
    }

    public void RemoveAnimatorStateView() {
        RemoveComponent(ClientComponentsLookup.AnimatorStateView);
    }

    /// <summary>
    /// Like the other getters, this casts whatever sits in the AnimatorStateViewController slot to
    /// the controller type. It assumes the slot holds that type, which only this class's Add and
    /// Replace methods guarantee.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent animatorStateViewController { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)GetComponent(ClientComponentsLookup.AnimatorStateViewController); } }
    public bool hasAnimatorStateViewController { get { return HasComponent(ClientComponentsLookup.AnimatorStateViewController); } }

    /// <summary>
    /// All three replicated fields are assigned before AddComponent publishes the component. A
    /// system reacting to the add therefore finds stateHash, setTime and commandIdx already filled.
    /// </summary>
    public void AddAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx) {
        var index = ClientComponentsLookup.AnimatorStateViewController;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent));
        component.stateHash = newStateHash;
        component.setTime = newSetTime;
        component.commandIdx = newCommandIdx;
        AddComponent(index, component);
    }

    /// <summary>
    /// There is no partial update: every call writes all three fields. To change just one, pass the
    /// other two from the current animatorStateViewController.
    /// </summary>
    public void ReplaceAnimatorStateViewController(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.IntField newStateHash, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newSetTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newCommandIdx) {
        var index = ClientComponentsLookup.AnimatorStateViewController;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation.AnimatorStateViewControllerComponent));
        component.stateHash = newStateHash;
        component.setTime = newSetTime;
        component.commandIdx = newCommandIdx;
        ReplaceComponent(index, component);
    }

    public void RemoveAnimatorStateViewController() {
        RemoveComponent(ClientComponentsLookup.AnimatorStateViewController);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent aoeDamage { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent)GetComponent(ClientComponentsLookup.AoeDamage); } }
    public bool hasAoeDamage { get { return HasComponent(ClientComponentsLookup.AoeDamage); } }

    /// <summary>
    /// Settings is stored as passed; the component holds whatever AoeDamageSettings value or
    /// reference the caller gave.
    /// </summary>
    public void AddAoeDamage(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageSettings newSettings) {
        var index = ClientComponentsLookup.AoeDamage;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent));
        component.Settings = newSettings;
        AddComponent(index, component);
    }

    public void ReplaceAoeDamage(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageSettings newSettings) {
        var index = ClientComponentsLookup.AoeDamage;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles.AoeDamageComponent));
        component.Settings = newSettings;
        ReplaceComponent(index, component);
    }

    public void RemoveAoeDamage() {
        RemoveComponent(ClientComponentsLookup.AoeDamage);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent aoeHitBounds { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent)GetComponent(ClientComponentsLookup.AoeHitBounds); } }
    public bool hasAoeHitBounds { get { return HasComponent(ClientComponentsLookup.AoeHitBounds); } }

    /// <summary>
    /// UnityEngine.Vector3 is a struct, so Offset keeps its own copy and later changes to the
    /// caller's vector do not reach it. Segments, X and Z are stored unchecked, so zero or negative
    /// values pass through unchanged.
    /// </summary>
    public void AddAoeHitBounds(UnityEngine.Vector3 newOffset, int newSegments, float newX, float newZ) {
        var index = ClientComponentsLookup.AoeHitBounds;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent));
        component.Offset = newOffset;
        component.Segments = newSegments;
        component.X = newX;
        component.Z = newZ;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing always writes all four values. For instance, to widen only X from 2 to 3, pass the
    /// current Offset, Segments and Z with 3 as the new X.
    /// </summary>
    public void ReplaceAoeHitBounds(UnityEngine.Vector3 newOffset, int newSegments, float newX, float newZ) {
        var index = ClientComponentsLookup.AoeHitBounds;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.AoeHitBoundsComponent));
        component.Offset = newOffset;
        component.Segments = newSegments;
        component.X = newX;
        component.Z = newZ;
        ReplaceComponent(index, component);
    }

    public void RemoveAoeHitBounds() {
        RemoveComponent(ClientComponentsLookup.AoeHitBounds);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent areaChecker { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent)GetComponent(ClientComponentsLookup.AreaChecker); } }
    public bool hasAreaChecker { get { return HasComponent(ClientComponentsLookup.AreaChecker); } }

    /// <summary>
    /// Keeps the checker interface reference; the component does not copy or wrap it, so the same
    /// object stays shared with the caller.
    /// </summary>
    public void AddAreaChecker(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.IInsideAreaChecker newChecker) {
        var index = ClientComponentsLookup.AreaChecker;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent));
        component.checker = newChecker;
        AddComponent(index, component);
    }

    /// <summary>
    /// Storing a different checker raises a replaced event, which lets reactive systems that watch
    /// this component pick up the new checker.
    /// </summary>
    public void ReplaceAreaChecker(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.IInsideAreaChecker newChecker) {
        var index = ClientComponentsLookup.AreaChecker;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area.AreaCheckerComponent));
        component.checker = newChecker;
        ReplaceComponent(index, component);
    }

    public void RemoveAreaChecker() {
        RemoveComponent(ClientComponentsLookup.AreaChecker);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent asset { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent)GetComponent(ClientComponentsLookup.Asset); } }
    public bool hasAsset { get { return HasComponent(ClientComponentsLookup.Asset); } }

    /// <summary>
    /// Name, group and the createAsync flag are stored together as given. Empty or null strings are
    /// not rejected here.
    /// </summary>
    public void AddAsset(string newName, string newGroup, bool newCreateAsync) {
        var index = ClientComponentsLookup.Asset;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent));
        component.Name = newName;
        component.Group = newGroup;
        component.createAsync = newCreateAsync;
        AddComponent(index, component);
    }

    /// <summary>
    /// All three values are rewritten on each call, so the flag must be passed again even when only
    /// the name changes.
    /// </summary>
    public void ReplaceAsset(string newName, string newGroup, bool newCreateAsync) {
        var index = ClientComponentsLookup.Asset;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AssetComponent));
        component.Name = newName;
        component.Group = newGroup;
        component.createAsync = newCreateAsync;
        ReplaceComponent(index, component);
    }

    public void RemoveAsset() {
        RemoveComponent(ClientComponentsLookup.Asset);
    }

    /// <summary>
    /// A flag component has no Add or Remove methods; presence in the slot is the whole value. The
    /// getter only tests HasComponent.
    /// </summary>
    public bool isAttachCamera {
        get { return HasComponent(ClientComponentsLookup.AttachCamera); }
        set {
            // This guard makes repeated sets harmless. Setting true twice never calls AddComponent
            // twice, which would fail, and setting false on an entity without the flag never calls
            // RemoveComponent, which would also fail.
            if (value != isAttachCamera) {
                var index = ClientComponentsLookup.AttachCamera;
                if (value) {
                    // The setter prefers a pooled instance. Only when the pool is empty does it
                    // use the attachCameraComponent field instead of asking CreateComponent for a
                    // new one.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : attachCameraComponent;

                    AddComponent(index, component);
                } else {
                    // Removing returns the instance to this index's pool, where the next true
                    // assignment can pop it again.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same guarded pattern as isAttachCamera. For example, on an entity without the
    /// flag, setting true passes the guard (true differs from false) and adds a component; setting
    /// true again fails the guard and does nothing.
    /// </summary>
    public bool isAutoReplicationApplied {
        get { return HasComponent(ClientComponentsLookup.AutoReplicationApplied); }
        set {
            if (value != isAutoReplicationApplied) {
                var index = ClientComponentsLookup.AutoReplicationApplied;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    // When no instance is pooled, the setter uses the
                    // autoReplicationAppliedComponent field rather than allocating.
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : autoReplicationAppliedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent beaconClientState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent)GetComponent(ClientComponentsLookup.BeaconClientState); } }
    public bool hasBeaconClientState { get { return HasComponent(ClientComponentsLookup.BeaconClientState); } }

    /// <summary>
    /// The three flags are independent bools. Nothing here stops isAlly and isEnemy from both being
    /// true, so any such rule has to be kept by the callers.
    /// </summary>
    public void AddBeaconClientState(bool newIsAlly, bool newIsEnemy, bool newIsUnderContest) {
        var index = ClientComponentsLookup.BeaconClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent));
        component.isAlly = newIsAlly;
        component.isEnemy = newIsEnemy;
        component.isUnderContest = newIsUnderContest;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each replace installs a new instance, so listeners are notified even when all three flags
    /// match the current ones.
    /// </summary>
    public void ReplaceBeaconClientState(bool newIsAlly, bool newIsEnemy, bool newIsUnderContest) {
        var index = ClientComponentsLookup.BeaconClientState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons.BeaconClientStateComponent));
        component.isAlly = newIsAlly;
        component.isEnemy = newIsEnemy;
        component.isUnderContest = newIsUnderContest;
        ReplaceComponent(index, component);
    }

    public void RemoveBeaconClientState() {
        RemoveComponent(ClientComponentsLookup.BeaconClientState);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent beaconRushGameSettings { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent)GetComponent(ClientComponentsLookup.BeaconRushGameSettings); } }
    public bool hasBeaconRushGameSettings { get { return HasComponent(ClientComponentsLookup.BeaconRushGameSettings); } }

    /// <summary>
    /// C# arrays are reference types, so the component keeps the caller's own winPointsCoefficient
    /// array. Later edits to that array change the stored settings without raising any event. A
    /// null or empty array is stored as is.
    /// </summary>
    public void AddBeaconRushGameSettings(float newWinPoints, float[] newWinPointsCoefficient) {
        var index = ClientComponentsLookup.BeaconRushGameSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent));
        component.winPoints = newWinPoints;
        component.winPointsCoefficient = newWinPointsCoefficient;
        AddComponent(index, component);
    }

    /// <summary>
    /// Because Replace stores a fresh component instance, calling it raises a replaced event even
    /// when the same coefficient array is passed again.
    /// </summary>
    public void ReplaceBeaconRushGameSettings(float newWinPoints, float[] newWinPointsCoefficient) {
        var index = ClientComponentsLookup.BeaconRushGameSettings;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush.BeaconRushGameSettingsComponent));
        component.winPoints = newWinPoints;
        component.winPointsCoefficient = newWinPointsCoefficient;
        ReplaceComponent(index, component);
    }

    public void RemoveBeaconRushGameSettings() {
        RemoveComponent(ClientComponentsLookup.BeaconRushGameSettings);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent bigTurretBoss { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)GetComponent(ClientComponentsLookup.BigTurretBoss); } }
    public bool hasBigTurretBoss { get { return HasComponent(ClientComponentsLookup.BigTurretBoss); } }

    /// <summary>
    /// Takes eleven positional arguments. Five are UintField, three StringField, two Vector3Field
    /// and one FloatField, so two same-typed arguments in the wrong order, such as scoreForDamage
    /// and scoreForKill, still compile. Named arguments at call sites guard against that.
    /// </summary>
    public void AddBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = ClientComponentsLookup.BigTurretBoss;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossComponent));
        // Every field is written, including ones a pooled instance may already hold from a
        // previous boss, so no earlier values leak into this one.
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
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the whole boss description at once. Fields meant to stay unchanged must be passed
    /// back from the current bigTurretBoss.
    /// </summary>
    public void ReplaceBigTurretBoss(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newModelAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newAiAssetName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialPosition, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.Vector3Field newInitialDirection, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPoints, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.FloatField newHitPointsRegenerateTickTime, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newHitPointsRegeneratePerTick, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newRegenerationSegments, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForDamage, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.UintField newScoreForKill, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.StringField newName) {
        var index = ClientComponentsLookup.BigTurretBoss;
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
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing this component does not touch BigTurretBossState, which lives in its own slot and
    /// needs its own Remove call.
    /// </summary>
    public void RemoveBigTurretBoss() {
        RemoveComponent(ClientComponentsLookup.BigTurretBoss);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent bigTurretBossState { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)GetComponent(ClientComponentsLookup.BigTurretBossState); } }
    public bool hasBigTurretBossState { get { return HasComponent(ClientComponentsLookup.BigTurretBossState); } }

    /// <summary>
    /// The state sits in a separate slot, so adding or replacing it raises events for this
    /// component only and leaves the BigTurretBoss component untouched.
    /// </summary>
    public void AddBigTurretBossState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossState newValue) {
        var index = ClientComponentsLookup.BigTurretBossState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent));
        component.value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Reactive systems watching this slot see a replaced event on every call, including one that
    /// passes the value already stored.
    /// </summary>
    public void ReplaceBigTurretBossState(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossState newValue) {
        var index = ClientComponentsLookup.BigTurretBossState;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss.BigTurretBossStateComponent));
        component.value = newValue;
        ReplaceComponent(index, component);
    }

    public void RemoveBigTurretBossState() {
        RemoveComponent(ClientComponentsLookup.BigTurretBossState);
    }

    /// <summary>
    /// Casts the BlockAbilityInputOf slot, so test hasBlockAbilityInputOf first, as with every
    /// getter here.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent blockAbilityInputOf { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent)GetComponent(ClientComponentsLookup.BlockAbilityInputOf); } }
    public bool hasBlockAbilityInputOf { get { return HasComponent(ClientComponentsLookup.BlockAbilityInputOf); } }

    /// <summary>
    /// Holds one blocked entity id per entity. A second call while the component is present fails
    /// in AddComponent rather than keeping two ids.
    /// </summary>
    public void AddBlockAbilityInputOf(Talvitec.Jas.Shared.CoreGameplay.CcgEntityId newBlockedEntityId) {
        var index = ClientComponentsLookup.BlockAbilityInputOf;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input.BlockAbilityInputOfComponent));
        // The id is set before AddComponent so that reactive systems reacting to the add read the
        // intended blocked entity, not a value left by a pooled instance.
        component.blockedEntityId = newBlockedEntityId;
        AddComponent(index, component);
    }

  }
