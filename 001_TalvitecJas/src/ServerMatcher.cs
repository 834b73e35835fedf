/// <summary>
/// Provides one cached Entitas matcher per server component, each requiring a single component, and
/// four thin AllOf and AnyOf helpers for building combined matchers. Every property reads its
/// private static field. While that field is null, the property asks Entitas for an all-of matcher
/// over the index held in ServerComponentsLookup, casts it to the concrete Matcher type to attach
/// ServerComponentsLookup.componentNames, stores it in the field and returns it. Later reads return
/// the stored instance, so all callers of one property share one object. The properties share no
/// state with each other beyond the lookup they read, so they can be read in any order.
/// </summary>
public sealed class ServerMatcher {

    /// <summary>
    /// Holds the matcher built by the AbilityActivationStatistic getter. It stays null until that
    /// getter first runs. Because the field is private, no other code in this class writes it.
    /// </summary>
    static Entitas.IMatcher<ServerEntity> _matcherAbilityActivationStatistic;

    /// <summary>
    /// Called for the first time, this getter builds, names and caches the matcher. Every later
    /// call skips the block and returns the cached reference.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AbilityActivationStatistic {
        get {
            // The field's own value is the "already built" marker. Null means construction has not
            // happened yet; any non-null value is returned as it is.
            if (_matcherAbilityActivationStatistic == null) {
                // AllOf returns an interface, and casting to the concrete Matcher type is what
                // exposes componentNames. If Entitas returned a different implementation, the cast
                // would throw InvalidCastException and the field would stay null.
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AbilityActivationStatistic);
                // The names are attached to the fresh matcher before any caller can hold it. So no
                // caller receives this matcher without its name table.
                matcher.componentNames = ServerComponentsLookup.componentNames;
                // The store comes last, after the cast and naming have succeeded. So the field is
                // either null or holds a fully prepared matcher, and a failed build is simply
                // retried on the next read.
                _matcherAbilityActivationStatistic = matcher;
            }

            return _matcherAbilityActivationStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAbility;

    /// <summary>
    /// Matches any entity that carries the Ability component, whatever else it has. For example, an
    /// entity holding both Ability and SubAbility satisfies this matcher and the SubAbility
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Ability {
        get {
            if (_matcherAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Ability);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAbility = matcher;
            }

            return _matcherAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAbilityTimeStatistics;

    /// <summary>
    /// Trace: the first read finds the field null, builds a matcher for
    /// ServerComponentsLookup.AbilityTimeStatistics, names it and caches it. The second read skips
    /// the block and returns that same reference.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AbilityTimeStatistics {
        get {
            if (_matcherAbilityTimeStatistics == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AbilityTimeStatistics);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAbilityTimeStatistics = matcher;
            }

            return _matcherAbilityTimeStatistics;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActivateByAbility;

    /// <summary>
    /// Building this matcher touches no other property's cache. After reading ActivateByAbility,
    /// the Activation field is still null until Activation is read itself.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ActivateByAbility {
        get {
            if (_matcherActivateByAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActivateByAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivateByAbility = matcher;
            }

            return _matcherActivateByAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActivatedInThisFrame;

    /// <summary>
    /// The cached matcher keeps the index it was built with. So it reflects
    /// ServerComponentsLookup.ActivatedInThisFrame as it stood on first access, for as long as the
    /// static field lives.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ActivatedInThisFrame {
        get {
            if (_matcherActivatedInThisFrame == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActivatedInThisFrame);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivatedInThisFrame = matcher;
            }

            return _matcherActivatedInThisFrame;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActivation;

    /// <summary>
    /// To require Activation together with another component, pass both cached matchers to the
    /// AllOf(params IMatcher) helper at the end of the class, for example AllOf(Activation,
    /// Active).
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Activation {
        get {
            if (_matcherActivation == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Activation);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivation = matcher;
            }

            return _matcherActivation;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActivationRequest;

    /// <summary>
    /// Repeated reads return the identical object. Once the first read has built it,
    /// ReferenceEquals(ActivationRequest, ActivationRequest) is true.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ActivationRequest {
        get {
            if (_matcherActivationRequest == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActivationRequest);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivationRequest = matcher;
            }

            return _matcherActivationRequest;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActivationRequestsHistory;

    /// <summary>
    /// Tests only whether the ActivationRequestsHistory component is present. There is no none-of
    /// part, so the matcher places no condition on the entity's other components.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ActivationRequestsHistory {
        get {
            if (_matcherActivationRequestsHistory == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActivationRequestsHistory);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivationRequestsHistory = matcher;
            }

            return _matcherActivationRequestsHistory;
        }
    }
    /// <summary>
    /// Null here means "not built yet". The getter below is the single writer and replaces null
    /// with the named matcher on the first read.
    /// </summary>
    static Entitas.IMatcher<ServerEntity> _matcherActivationRestriction;

    public static Entitas.IMatcher<ServerEntity> ActivationRestriction {
        get {
            if (_matcherActivationRestriction == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActivationRestriction);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActivationRestriction = matcher;
            }

            return _matcherActivationRestriction;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActive;

    /// <summary>
    /// For queries that accept either Active or Activation, combine the two through AnyOf(params
    /// IMatcher). That accepts an entity holding at least one of the listed components.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Active {
        get {
            if (_matcherActive == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Active);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActive = matcher;
            }

            return _matcherActive;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActiveDeathZone;

    /// <summary>
    /// The null test is the only guard. After the assignment inside the block, every later read of
    /// ActiveDeathZone returns straight from the field without calling AllOf again.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ActiveDeathZone {
        get {
            if (_matcherActiveDeathZone == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ActiveDeathZone);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActiveDeathZone = matcher;
            }

            return _matcherActiveDeathZone;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherActor;

    /// <summary>
    /// The index passed to AllOf comes from ServerComponentsLookup.Actor and is not checked here.
    /// The matcher tests whatever component sits at that lookup position.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Actor {
        get {
            if (_matcherActor == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Actor);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherActor = matcher;
            }

            return _matcherActor;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAgro;

    /// <summary>
    /// Agro, AgroDescription, AgroSelf and AgroWindow each have their own field and index. An
    /// entity that must carry all four is matched by AllOf over the four properties, not by any
    /// single one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Agro {
        get {
            if (_matcherAgro == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Agro);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAgro = matcher;
            }

            return _matcherAgro;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAgroDescription;

    /// <summary>
    /// Lazily created. Nothing is allocated for AgroDescription until some code reads this
    /// property, and if it is never read the field stays null.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AgroDescription {
        get {
            if (_matcherAgroDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AgroDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAgroDescription = matcher;
            }

            return _matcherAgroDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAgroSelf;

    /// <summary>
    /// Worked case: an entity with AgroSelf but without Agro matches AgroSelf and fails Agro,
    /// because each of these matchers lists exactly one required index.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AgroSelf {
        get {
            if (_matcherAgroSelf == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AgroSelf);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAgroSelf = matcher;
            }

            return _matcherAgroSelf;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAgroWindow;

    /// <summary>
    /// The cast is applied to a freshly built matcher that no caller holds yet. Setting
    /// componentNames therefore changes no matcher that was handed out earlier.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AgroWindow {
        get {
            if (_matcherAgroWindow == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AgroWindow);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAgroWindow = matcher;
            }

            return _matcherAgroWindow;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAiAssignBehaviour;

    /// <summary>
    /// Returns a shared instance. Any change made to it through the concrete type would be seen by
    /// every other reader of AiAssignBehaviour, so callers should treat it as read-only.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AiAssignBehaviour {
        get {
            if (_matcherAiAssignBehaviour == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AiAssignBehaviour);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAiAssignBehaviour = matcher;
            }

            return _matcherAiAssignBehaviour;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAiBrain;

    /// <summary>
    /// The cost of the AllOf call and the name assignment falls on whichever code reads AiBrain
    /// first, not on loading the class.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AiBrain {
        get {
            if (_matcherAiBrain == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AiBrain);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAiBrain = matcher;
            }

            return _matcherAiBrain;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAiNetworkSync;

    /// <summary>
    /// The whole name table of the lookup is attached, not just one name. The matcher itself still
    /// requires the single AiNetworkSync index.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AiNetworkSync {
        get {
            if (_matcherAiNetworkSync == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AiNetworkSync);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAiNetworkSync = matcher;
            }

            return _matcherAiNetworkSync;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAiPreventAutoSpawnOnServer;

    /// <summary>
    /// Requires only AiPreventAutoSpawnOnServer. An entity matches as soon as it has that
    /// component, whether or not it also has AiBrain or Bot.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AiPreventAutoSpawnOnServer {
        get {
            if (_matcherAiPreventAutoSpawnOnServer == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AiPreventAutoSpawnOnServer);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAiPreventAutoSpawnOnServer = matcher;
            }

            return _matcherAiPreventAutoSpawnOnServer;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAimMultipleTargets;

    /// <summary>
    /// Compared with AimPoint and AimTarget below, this getter differs only in the lookup entry it
    /// passes to AllOf. The build, name and store steps are the same.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AimMultipleTargets {
        get {
            if (_matcherAimMultipleTargets == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AimMultipleTargets);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAimMultipleTargets = matcher;
            }

            return _matcherAimMultipleTargets;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAimPoint;

    /// <summary>
    /// Example: reading AimPoint twice in one frame makes a single AllOf call in total. The first
    /// read pays for construction; the second returns the cached field.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AimPoint {
        get {
            if (_matcherAimPoint == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AimPoint);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAimPoint = matcher;
            }

            return _matcherAimPoint;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAimTarget;

    /// <summary>
    /// The field is assigned after the names are set, so in ordinary single-threaded use
    /// _matcherAimTarget never holds a half-prepared matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AimTarget {
        get {
            if (_matcherAimTarget == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AimTarget);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAimTarget = matcher;
            }

            return _matcherAimTarget;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAnimatableObject;

    /// <summary>
    /// Keyed by ServerComponentsLookup.AnimatableObject. If that index is renumbered in the lookup,
    /// this getter only picks up the new number while the field is still empty.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AnimatableObject {
        get {
            if (_matcherAnimatableObject == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AnimatableObject);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAnimatableObject = matcher;
            }

            return _matcherAnimatableObject;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAnimatorStateViewController;

    /// <summary>
    /// Matches entities that carry AnimatorStateViewController. Combine it with AnimatableObject
    /// through AllOf(params IMatcher) to require both on the same entity.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AnimatorStateViewController {
        get {
            if (_matcherAnimatorStateViewController == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AnimatorStateViewController);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAnimatorStateViewController = matcher;
            }

            return _matcherAnimatorStateViewController;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAnnihilationPerkDescription;

    /// <summary>
    /// Built by Matcher&lt;ServerEntity&gt;.AllOf with a single index, so an entity needs just this
    /// one component to satisfy it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AnnihilationPerkDescription {
        get {
            if (_matcherAnnihilationPerkDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AnnihilationPerkDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAnnihilationPerkDescription = matcher;
            }

            return _matcherAnnihilationPerkDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAssistsStatistic;

    /// <summary>
    /// Created independently of the other statistic matchers. Reading DamageStatistic or Kills does
    /// not build AssistsStatistic, and the reverse holds too.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AssistsStatistic {
        get {
            if (_matcherAssistsStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AssistsStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAssistsStatistic = matcher;
            }

            return _matcherAssistsStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAutoDeactivate;

    /// <summary>
    /// Once cached, the getter reduces to a null test and a field read. Code that runs every frame
    /// can read AutoDeactivate repeatedly without building new matchers.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AutoDeactivate {
        get {
            if (_matcherAutoDeactivate == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AutoDeactivate);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAutoDeactivate = matcher;
            }

            return _matcherAutoDeactivate;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherAutoReplicationApplied;

    /// <summary>
    /// The local variable keeps the concrete Matcher type just long enough to set componentNames.
    /// The field itself is typed as the IMatcher interface that callers see.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> AutoReplicationApplied {
        get {
            if (_matcherAutoReplicationApplied == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.AutoReplicationApplied);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherAutoReplicationApplied = matcher;
            }

            return _matcherAutoReplicationApplied;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeaconCapturedStatistic;

    /// <summary>
    /// Requires BeaconCapturedStatistic alone. To accept an entity holding any of the captured,
    /// defended or neutralized statistics, pass those three properties to AnyOf.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BeaconCapturedStatistic {
        get {
            if (_matcherBeaconCapturedStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BeaconCapturedStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeaconCapturedStatistic = matcher;
            }

            return _matcherBeaconCapturedStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeacon;

    /// <summary>
    /// The first read of Beacon fixes the instance that is returned from then on. No code in this
    /// class resets the field to null.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Beacon {
        get {
            if (_matcherBeacon == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Beacon);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeacon = matcher;
            }

            return _matcherBeacon;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeaconDefendedStatistic;

    /// <summary>
    /// Worked case: an entity holding BeaconDefendedStatistic and BeaconCapturedStatistic matches
    /// both of those matchers. It matches BeaconNeutralizedStatistic only if it also carries that
    /// component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BeaconDefendedStatistic {
        get {
            if (_matcherBeaconDefendedStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BeaconDefendedStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeaconDefendedStatistic = matcher;
            }

            return _matcherBeaconDefendedStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeaconNeutralizedStatistic;

    /// <summary>
    /// Construction and naming sit inside the null check. The cast and the componentNames write
    /// therefore run once per successful build of this field.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BeaconNeutralizedStatistic {
        get {
            if (_matcherBeaconNeutralizedStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BeaconNeutralizedStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeaconNeutralizedStatistic = matcher;
            }

            return _matcherBeaconNeutralizedStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeaconRushGameState;

    /// <summary>
    /// Filters on the presence of BeaconRushGameState and nothing more. The getter places no other
    /// condition on the entities it accepts.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BeaconRushGameState {
        get {
            if (_matcherBeaconRushGameState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BeaconRushGameState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeaconRushGameState = matcher;
            }

            return _matcherBeaconRushGameState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBeaconState;

    /// <summary>
    /// BeaconState and Beacon are separate single-index matchers. An entity needs both components
    /// to pass AllOf(Beacon, BeaconState).
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BeaconState {
        get {
            if (_matcherBeaconState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BeaconState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBeaconState = matcher;
            }

            return _matcherBeaconState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBigTurretBoss;

    /// <summary>
    /// The result is typed IMatcher&lt;ServerEntity&gt;, which is the type Entitas contexts take
    /// when asked for a group. Callers can pass BigTurretBoss there without casting.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BigTurretBoss {
        get {
            if (_matcherBigTurretBoss == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BigTurretBoss);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBigTurretBoss = matcher;
            }

            return _matcherBigTurretBoss;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBigTurretBossState;

    /// <summary>
    /// Lazy creation means the AllOf call and the name assignment for BigTurretBossState happen on
    /// its first read and are not repeated.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BigTurretBossState {
        get {
            if (_matcherBigTurretBossState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BigTurretBossState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBigTurretBossState = matcher;
            }

            return _matcherBigTurretBossState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBlockedMapArea;

    /// <summary>
    /// Each read after the first is a plain field read. Nothing here rebuilds or renames the
    /// matcher if ServerComponentsLookup.componentNames is later replaced.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BlockedMapArea {
        get {
            if (_matcherBlockedMapArea == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BlockedMapArea);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBlockedMapArea = matcher;
            }

            return _matcherBlockedMapArea;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBodyRotation;

    /// <summary>
    /// BodyRotation and TowerRotation are separate matchers. AnyOf(BodyRotation, TowerRotation)
    /// accepts an entity carrying either one, while this property requires BodyRotation.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BodyRotation {
        get {
            if (_matcherBodyRotation == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BodyRotation);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBodyRotation = matcher;
            }

            return _matcherBodyRotation;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBossActive;

    /// <summary>
    /// Requires the BossActive component only. Whether the entity also carries BigTurretBoss is not
    /// tested.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BossActive {
        get {
            if (_matcherBossActive == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BossActive);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBossActive = matcher;
            }

            return _matcherBossActive;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBossDamageRewardState;

    /// <summary>
    /// No separate flag tracks construction. The field's null or non-null state is the whole record
    /// of whether this matcher has been built.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BossDamageRewardState {
        get {
            if (_matcherBossDamageRewardState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BossDamageRewardState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBossDamageRewardState = matcher;
            }

            return _matcherBossDamageRewardState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBossDeathStateServer;

    /// <summary>
    /// The index source is ServerComponentsLookup.BossDeathStateServer. The matcher holds that
    /// number, so it matches the component registered at that position.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BossDeathStateServer {
        get {
            if (_matcherBossDeathStateServer == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BossDeathStateServer);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBossDeathStateServer = matcher;
            }

            return _matcherBossDeathStateServer;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBossTargetingEnabled;

    /// <summary>
    /// Shared by every caller. Two systems that read BossTargetingEnabled receive one object, so
    /// both filter on an identical condition.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BossTargetingEnabled {
        get {
            if (_matcherBossTargetingEnabled == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BossTargetingEnabled);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBossTargetingEnabled = matcher;
            }

            return _matcherBossTargetingEnabled;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBotCharacterSpawner;

    /// <summary>
    /// A single-index all-of matcher: true for an entity with BotCharacterSpawner, false for one
    /// without it. There is no none-of part to rule anything out.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> BotCharacterSpawner {
        get {
            if (_matcherBotCharacterSpawner == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.BotCharacterSpawner);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBotCharacterSpawner = matcher;
            }

            return _matcherBotCharacterSpawner;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherBot;

    /// <summary>
    /// The build order inside the block is AllOf, then names, then store. Moving the store before
    /// the names would briefly cache a matcher with no names attached.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Bot {
        get {
            if (_matcherBot == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Bot);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherBot = matcher;
            }

            return _matcherBot;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCanBeAttackedByAlly;

    /// <summary>
    /// Worked case: of two entities, only the one holding CanBeAttackedByAlly is accepted. The
    /// other is rejected even if it has Team and Health.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> CanBeAttackedByAlly {
        get {
            if (_matcherCanBeAttackedByAlly == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.CanBeAttackedByAlly);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCanBeAttackedByAlly = matcher;
            }

            return _matcherCanBeAttackedByAlly;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCharacter;

    /// <summary>
    /// Character, CharacterSlotNumber and CharacterDropTeamSlotNumber each cache separately.
    /// AllOf(Character, CharacterSlotNumber) is how to demand both on one entity.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Character {
        get {
            if (_matcherCharacter == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Character);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCharacter = matcher;
            }

            return _matcherCharacter;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCharacterDropTeamSlotNumber;

    /// <summary>
    /// Allocates only on its first read. Later reads return the same matcher and allocate nothing.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> CharacterDropTeamSlotNumber {
        get {
            if (_matcherCharacterDropTeamSlotNumber == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.CharacterDropTeamSlotNumber);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCharacterDropTeamSlotNumber = matcher;
            }

            return _matcherCharacterDropTeamSlotNumber;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCharacterSlotNumber;

    /// <summary>
    /// Returned as the interface type. Callers cannot reach componentNames without the same cast
    /// this getter uses internally.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> CharacterSlotNumber {
        get {
            if (_matcherCharacterSlotNumber == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.CharacterSlotNumber);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCharacterSlotNumber = matcher;
            }

            return _matcherCharacterSlotNumber;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCheatsAllowed;

    /// <summary>
    /// Matches any entity holding CheatsAllowed. The matcher checks that the component is present
    /// and does not look at any value inside it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> CheatsAllowed {
        get {
            if (_matcherCheatsAllowed == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.CheatsAllowed);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCheatsAllowed = matcher;
            }

            return _matcherCheatsAllowed;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherClientOnlyAbility;

    /// <summary>
    /// Example: AllOf(Ability, ClientOnlyAbility) accepts an ability entity only if it also carries
    /// ClientOnlyAbility. This property on its own does not require Ability.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ClientOnlyAbility {
        get {
            if (_matcherClientOnlyAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ClientOnlyAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherClientOnlyAbility = matcher;
            }

            return _matcherClientOnlyAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherClientRemoteTime;

    /// <summary>
    /// The first read runs the block and caches the result. No other member of the class reads
    /// _matcherClientRemoteTime, so the field and this getter form a closed pair.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ClientRemoteTime {
        get {
            if (_matcherClientRemoteTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ClientRemoteTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherClientRemoteTime = matcher;
            }

            return _matcherClientRemoteTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherConnectionsCount;

    /// <summary>
    /// Asks Entitas for an all-of matcher over the single ConnectionsCount index. Entitas performs
    /// the actual matching; this getter only builds and caches.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ConnectionsCount {
        get {
            if (_matcherConnectionsCount == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ConnectionsCount);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherConnectionsCount = matcher;
            }

            return _matcherConnectionsCount;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherContestZoneScore;

    /// <summary>
    /// Independent of ContestZoneState. Reading one leaves the other's field null until it is read
    /// in turn.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ContestZoneScore {
        get {
            if (_matcherContestZoneScore == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ContestZoneScore);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherContestZoneScore = matcher;
            }

            return _matcherContestZoneScore;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherContestZoneState;

    /// <summary>
    /// Worked case: an entity carrying ContestZoneState and ContestZoneScore satisfies
    /// AllOf(ContestZoneScore, ContestZoneState). Removing either component makes that combined
    /// matcher fail, while this one still needs only ContestZoneState.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ContestZoneState {
        get {
            if (_matcherContestZoneState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ContestZoneState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherContestZoneState = matcher;
            }

            return _matcherContestZoneState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherCooldownDescription;

    /// <summary>
    /// CooldownDescription is looked up separately from SimpleCooldownDescription,
    /// MultipleCooldownDescription and ToggleCooldownDescription. Each has its own lookup entry and
    /// its own cached matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> CooldownDescription {
        get {
            if (_matcherCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.CooldownDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherCooldownDescription = matcher;
            }

            return _matcherCooldownDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageAbsorber;

    /// <summary>
    /// The componentNames write affects only the new DamageAbsorber matcher. Matchers already
    /// cached for other components are left unchanged.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageAbsorber {
        get {
            if (_matcherDamageAbsorber == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageAbsorber);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageAbsorber = matcher;
            }

            return _matcherDamageAbsorber;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageFactorOf;

    /// <summary>
    /// Callers get the cached matcher after the first read. Construction cost is paid once per
    /// field, not once per caller.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageFactorOf {
        get {
            if (_matcherDamageFactorOf == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageFactorOf);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageFactorOf = matcher;
            }

            return _matcherDamageFactorOf;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageStatistic;

    /// <summary>
    /// Requires DamageStatistic only. TotalDamageStatistic is read from a different lookup entry
    /// and has its own matcher further down.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageStatistic {
        get {
            if (_matcherDamageStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageStatistic = matcher;
            }

            return _matcherDamageStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageZoneDescription;

    /// <summary>
    /// The cast to the concrete type sits inside the null branch. A cached field is returned
    /// without being cast again.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageZoneDescription {
        get {
            if (_matcherDamageZoneDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageZoneDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageZoneDescription = matcher;
            }

            return _matcherDamageZoneDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageZoneGenerator;

    /// <summary>
    /// Tests only whether DamageZoneGenerator is present. To find generators that also have a
    /// position, combine it with Position through AllOf.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageZoneGenerator {
        get {
            if (_matcherDamageZoneGenerator == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageZoneGenerator);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageZoneGenerator = matcher;
            }

            return _matcherDamageZoneGenerator;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageZoneGroup;

    /// <summary>
    /// DamageZoneGroup, DamageZoneGroupRef and DamageZoneGroupsMap come from three separate lookup
    /// entries. An entity holding only the Ref component does not match this one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageZoneGroup {
        get {
            if (_matcherDamageZoneGroup == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageZoneGroup);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageZoneGroup = matcher;
            }

            return _matcherDamageZoneGroup;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageZoneGroupRef;

    /// <summary>
    /// Worked case: the first read of DamageZoneGroupRef builds and stores its own matcher. If
    /// DamageZoneGroup was read earlier, that field is already set and stays unaffected.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageZoneGroupRef {
        get {
            if (_matcherDamageZoneGroupRef == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageZoneGroupRef);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageZoneGroupRef = matcher;
            }

            return _matcherDamageZoneGroupRef;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDamageZoneGroupsMap;

    /// <summary>
    /// Returns a single-component matcher. Any grouping the component represents is outside what
    /// this getter examines.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DamageZoneGroupsMap {
        get {
            if (_matcherDamageZoneGroupsMap == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DamageZoneGroupsMap);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDamageZoneGroupsMap = matcher;
            }

            return _matcherDamageZoneGroupsMap;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDeactivatedInThisFrame;

    /// <summary>
    /// AnyOf(ActivatedInThisFrame, DeactivatedInThisFrame) accepts an entity carrying either
    /// component. This property alone accepts only entities that carry DeactivatedInThisFrame.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DeactivatedInThisFrame {
        get {
            if (_matcherDeactivatedInThisFrame == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DeactivatedInThisFrame);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDeactivatedInThisFrame = matcher;
            }

            return _matcherDeactivatedInThisFrame;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDeactivationInternalRequest;

    /// <summary>
    /// Independent of ActivationRequest. Each request component is matched by its own cached
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DeactivationInternalRequest {
        get {
            if (_matcherDeactivationInternalRequest == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DeactivationInternalRequest);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDeactivationInternalRequest = matcher;
            }

            return _matcherDeactivationInternalRequest;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDead;

    /// <summary>
    /// Matches entities that carry Dead. The matcher cannot express "not dead", since it is built
    /// with AllOf and has no none-of indices.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Dead {
        get {
            if (_matcherDead == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Dead);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDead = matcher;
            }

            return _matcherDead;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDeaths;

    /// <summary>
    /// The same instance comes back on every read after the first, so comparing Deaths matchers by
    /// reference gives a stable result.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Deaths {
        get {
            if (_matcherDeaths == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Deaths);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDeaths = matcher;
            }

            return _matcherDeaths;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDestroy;

    /// <summary>
    /// Built on demand. Code that never reads Destroy never causes this matcher to exist.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Destroy {
        get {
            if (_matcherDestroy == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Destroy);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDestroy = matcher;
            }

            return _matcherDestroy;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDirection;

    /// <summary>
    /// Direction and ViewDirection are separate components. This matcher accepts an entity with
    /// Direction whether or not it also has ViewDirection.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Direction {
        get {
            if (_matcherDirection == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Direction);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDirection = matcher;
            }

            return _matcherDirection;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDisableResetCooldownOnDeactivation;

    /// <summary>
    /// The index comes from the lookup entry of the same name and is passed to AllOf unchanged.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DisableResetCooldownOnDeactivation {
        get {
            if (_matcherDisableResetCooldownOnDeactivation == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DisableResetCooldownOnDeactivation);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDisableResetCooldownOnDeactivation = matcher;
            }

            return _matcherDisableResetCooldownOnDeactivation;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDisabledWeapon;

    /// <summary>
    /// Worked case: a weapon entity holding Weapon and DisabledWeapon passes both matchers.
    /// AllOf(Weapon, DisabledWeapon) selects exactly such entities.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DisabledWeapon {
        get {
            if (_matcherDisabledWeapon == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DisabledWeapon);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDisabledWeapon = matcher;
            }

            return _matcherDisabledWeapon;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDotEffectActivator;

    /// <summary>
    /// DotEffectActivator is matched on its own. DotEffect, DotEffectOnDamageTrigger and
    /// DotEffectSettings each have their own cached matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DotEffectActivator {
        get {
            if (_matcherDotEffectActivator == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DotEffectActivator);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDotEffectActivator = matcher;
            }

            return _matcherDotEffectActivator;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDotEffect;

    /// <summary>
    /// Does not check whether UniqueSourceDotEffect or HermitDotEffect is present. It requires
    /// DotEffect and nothing else.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DotEffect {
        get {
            if (_matcherDotEffect == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DotEffect);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDotEffect = matcher;
            }

            return _matcherDotEffect;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDotEffectOnDamageTrigger;

    /// <summary>
    /// The first read allocates and names the matcher. The same object is handed out from then on.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DotEffectOnDamageTrigger {
        get {
            if (_matcherDotEffectOnDamageTrigger == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DotEffectOnDamageTrigger);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDotEffectOnDamageTrigger = matcher;
            }

            return _matcherDotEffectOnDamageTrigger;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDotEffectSettings;

    /// <summary>
    /// If the cast below threw, the field would stay null and the next read of DotEffectSettings
    /// would attempt construction again.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DotEffectSettings {
        get {
            if (_matcherDotEffectSettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DotEffectSettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDotEffectSettings = matcher;
            }

            return _matcherDotEffectSettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropItemAbilityActivationParameters;

    /// <summary>
    /// Requires only this parameters component. DropItemTurretAbilityActivationParameters is read
    /// from a separate lookup entry and is not tested here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropItemAbilityActivationParameters {
        get {
            if (_matcherDropItemAbilityActivationParameters == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropItemAbilityActivationParameters);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropItemAbilityActivationParameters = matcher;
            }

            return _matcherDropItemAbilityActivationParameters;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropItem;

    /// <summary>
    /// Matches any entity with DropItem. Combine it with Position through AllOf when the item must
    /// also have a location.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropItem {
        get {
            if (_matcherDropItem == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropItem);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropItem = matcher;
            }

            return _matcherDropItem;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropItemTurretAbilityActivationParameters;

    /// <summary>
    /// Example: an entity carrying both DropItemAbilityActivationParameters and this component
    /// matches both matchers. One carrying only this component matches only here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropItemTurretAbilityActivationParameters {
        get {
            if (_matcherDropItemTurretAbilityActivationParameters == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropItemTurretAbilityActivationParameters);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropItemTurretAbilityActivationParameters = matcher;
            }

            return _matcherDropItemTurretAbilityActivationParameters;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropItemTurretAbilitySettings;

    /// <summary>
    /// Cached in its own private field, separate from the wall-shield settings matcher that
    /// follows.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropItemTurretAbilitySettings {
        get {
            if (_matcherDropItemTurretAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropItemTurretAbilitySettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropItemTurretAbilitySettings = matcher;
            }

            return _matcherDropItemTurretAbilitySettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropItemWallShieldAbilitySettings;

    /// <summary>
    /// Built with one index, so AllOf and AnyOf would accept exactly the same entities here. The
    /// choice of AllOf only matters once more indices are involved.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropItemWallShieldAbilitySettings {
        get {
            if (_matcherDropItemWallShieldAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropItemWallShieldAbilitySettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropItemWallShieldAbilitySettings = matcher;
            }

            return _matcherDropItemWallShieldAbilitySettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropTeam;

    /// <summary>
    /// DropTeam, DropTeamMember, DropTeamSlot and DropTeamSlotBlocked use four separate lookup
    /// entries. Matching one says nothing about the others.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropTeam {
        get {
            if (_matcherDropTeam == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropTeam);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropTeam = matcher;
            }

            return _matcherDropTeam;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropTeamMember;

    /// <summary>
    /// Worked case: an entity with DropTeamMember and Team passes AllOf(DropTeamMember, Team). If
    /// Team is removed, it still matches this property but fails the combined matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropTeamMember {
        get {
            if (_matcherDropTeamMember == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropTeamMember);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropTeamMember = matcher;
            }

            return _matcherDropTeamMember;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropTeamSlotBlocked;

    /// <summary>
    /// Accepts entities that have DropTeamSlotBlocked. Selecting slots that lack it needs a none-of
    /// clause, which this class does not provide.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropTeamSlotBlocked {
        get {
            if (_matcherDropTeamSlotBlocked == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropTeamSlotBlocked);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropTeamSlotBlocked = matcher;
            }

            return _matcherDropTeamSlotBlocked;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDropTeamSlot;

    /// <summary>
    /// Cached once, so the second and later reads of DropTeamSlot skip construction.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DropTeamSlot {
        get {
            if (_matcherDropTeamSlot == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DropTeamSlot);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDropTeamSlot = matcher;
            }

            return _matcherDropTeamSlot;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDynamicEnvironment;

    /// <summary>
    /// Separate from DynamicEnvironmentLink and DynamicEnvironmentObjectTime. Each of the three
    /// caches its own single-index matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DynamicEnvironment {
        get {
            if (_matcherDynamicEnvironment == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DynamicEnvironment);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDynamicEnvironment = matcher;
            }

            return _matcherDynamicEnvironment;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDynamicEnvironmentLink;

    /// <summary>
    /// The name table attached here covers the whole lookup. The matcher still requires just the
    /// DynamicEnvironmentLink index.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DynamicEnvironmentLink {
        get {
            if (_matcherDynamicEnvironmentLink == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DynamicEnvironmentLink);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDynamicEnvironmentLink = matcher;
            }

            return _matcherDynamicEnvironmentLink;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherDynamicEnvironmentObjectTime;

    /// <summary>
    /// Built lazily on the first read and stable afterwards. No code here rebuilds it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> DynamicEnvironmentObjectTime {
        get {
            if (_matcherDynamicEnvironmentObjectTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.DynamicEnvironmentObjectTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherDynamicEnvironmentObjectTime = matcher;
            }

            return _matcherDynamicEnvironmentObjectTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherEffectState;

    /// <summary>
    /// Requires EffectState only. An entity may carry DotEffect without EffectState and would then
    /// fail this matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> EffectState {
        get {
            if (_matcherEffectState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.EffectState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherEffectState = matcher;
            }

            return _matcherEffectState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherEntityIdentity;

    /// <summary>
    /// Reading EntityIdentity from several places hands each the same matcher, so they all filter
    /// on an identical condition.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> EntityIdentity {
        get {
            if (_matcherEntityIdentity == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.EntityIdentity);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherEntityIdentity = matcher;
            }

            return _matcherEntityIdentity;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherFfaGameFinished;

    /// <summary>
    /// Matches when FfaGameFinished is present. The getter does not inspect any game state itself.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> FfaGameFinished {
        get {
            if (_matcherFfaGameFinished == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.FfaGameFinished);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherFfaGameFinished = matcher;
            }

            return _matcherFfaGameFinished;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherGame;

    /// <summary>
    /// Game, GameState and GameTime are separate components. This matcher accepts an entity with
    /// Game even if it lacks the other two.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Game {
        get {
            if (_matcherGame == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Game);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherGame = matcher;
            }

            return _matcherGame;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherGameState;

    /// <summary>
    /// Worked case: AnyOf(GameState, TdmGameState, BeaconRushGameState) accepts an entity holding
    /// any one of these. GameState alone requires its own component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> GameState {
        get {
            if (_matcherGameState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.GameState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherGameState = matcher;
            }

            return _matcherGameState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherGameTime;

    /// <summary>
    /// One of four time-named matchers (GameTime, SystemTime, TickTime, Time). Each is cached in
    /// its own field and built only when it is read.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> GameTime {
        get {
            if (_matcherGameTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.GameTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherGameTime = matcher;
            }

            return _matcherGameTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherGrantBeaconPointsToTeamGlobalEvent;

    /// <summary>
    /// Requires this event component alone. ResetBeaconsGlobalEvent is matched separately further
    /// down.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> GrantBeaconPointsToTeamGlobalEvent {
        get {
            if (_matcherGrantBeaconPointsToTeamGlobalEvent == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.GrantBeaconPointsToTeamGlobalEvent);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherGrantBeaconPointsToTeamGlobalEvent = matcher;
            }

            return _matcherGrantBeaconPointsToTeamGlobalEvent;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHankAbility;

    /// <summary>
    /// A single-index matcher for HankAbility. AllOf(Ability, HankAbility) narrows the selection to
    /// entities that carry both.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HankAbility {
        get {
            if (_matcherHankAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HankAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHankAbility = matcher;
            }

            return _matcherHankAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealth;

    /// <summary>
    /// Health and MaxHealth are separate indices. An entity with both matches each matcher on its
    /// own, and AllOf(Health, MaxHealth) when combined.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Health {
        get {
            if (_matcherHealth == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Health);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealth = matcher;
            }

            return _matcherHealth;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthKind;

    /// <summary>
    /// After the first read, the cached matcher is returned without consulting
    /// ServerComponentsLookup again.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthKind {
        get {
            if (_matcherHealthKind == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthKind);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthKind = matcher;
            }

            return _matcherHealthKind;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenStatistic;

    /// <summary>
    /// Separate from HealthRegeneration and its related matchers. This one requires the
    /// HealthRegenStatistic component alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenStatistic {
        get {
            if (_matcherHealthRegenStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenStatistic = matcher;
            }

            return _matcherHealthRegenStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationActivateBorder;

    /// <summary>
    /// Not the same lookup entry as UseHealthRegenerationActivateBorder near the end of the class.
    /// An entity may match one without the other.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationActivateBorder {
        get {
            if (_matcherHealthRegenerationActivateBorder == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationActivateBorder);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationActivateBorder = matcher;
            }

            return _matcherHealthRegenerationActivateBorder;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationActive;

    /// <summary>
    /// Requires HealthRegenerationActive only, without also demanding HealthRegeneration. Combine
    /// the two with AllOf when both must be present.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationActive {
        get {
            if (_matcherHealthRegenerationActive == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationActive);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationActive = matcher;
            }

            return _matcherHealthRegenerationActive;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegeneration;

    /// <summary>
    /// Matches the base HealthRegeneration component. Each of the nine HealthRegeneration-prefixed
    /// matchers in this class reads a different lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegeneration {
        get {
            if (_matcherHealthRegeneration == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegeneration);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegeneration = matcher;
            }

            return _matcherHealthRegeneration;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationPassiveAbility;

    /// <summary>
    /// Worked case: AllOf(Ability, HealthRegenerationPassiveAbility) accepts an ability entity only
    /// when it also holds this component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationPassiveAbility {
        get {
            if (_matcherHealthRegenerationPassiveAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationPassiveAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationPassiveAbility = matcher;
            }

            return _matcherHealthRegenerationPassiveAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationReachedLevel;

    /// <summary>
    /// Built on the first read. Later reads return the stored matcher unchanged.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationReachedLevel {
        get {
            if (_matcherHealthRegenerationReachedLevel == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationReachedLevel);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationReachedLevel = matcher;
            }

            return _matcherHealthRegenerationReachedLevel;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationRestriction;

    /// <summary>
    /// Requires the HealthRegenerationRestriction component only. It does not test
    /// ActivationRestriction, which has its own matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationRestriction {
        get {
            if (_matcherHealthRegenerationRestriction == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationRestriction);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationRestriction = matcher;
            }

            return _matcherHealthRegenerationRestriction;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationSegments;

    /// <summary>
    /// The cast and the naming happen on the first read. The value returned is the interface view
    /// of that same object.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationSegments {
        get {
            if (_matcherHealthRegenerationSegments == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationSegments);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationSegments = matcher;
            }

            return _matcherHealthRegenerationSegments;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationStartBorder;

    /// <summary>
    /// Independent of HealthRegenerationActivateBorder. Each border component is matched by its own
    /// cached matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationStartBorder {
        get {
            if (_matcherHealthRegenerationStartBorder == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationStartBorder);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationStartBorder = matcher;
            }

            return _matcherHealthRegenerationStartBorder;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHealthRegenerationTarget;

    /// <summary>
    /// A presence test only. The matcher does not compare any target held inside the component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HealthRegenerationTarget {
        get {
            if (_matcherHealthRegenerationTarget == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HealthRegenerationTarget);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHealthRegenerationTarget = matcher;
            }

            return _matcherHealthRegenerationTarget;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotAccumulator;

    /// <summary>
    /// The HermitDot-prefixed matchers (Accumulator, CharacterSettings, DelayedInstantDamage,
    /// Effect, GlobalSettings, WeaponSettings) are six independent single-index matchers.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotAccumulator {
        get {
            if (_matcherHermitDotAccumulator == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotAccumulator);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotAccumulator = matcher;
            }

            return _matcherHermitDotAccumulator;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotCharacterSettings;

    /// <summary>
    /// Built lazily and then reused for every later read of HermitDotCharacterSettings.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotCharacterSettings {
        get {
            if (_matcherHermitDotCharacterSettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotCharacterSettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotCharacterSettings = matcher;
            }

            return _matcherHermitDotCharacterSettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotDelayedInstantDamage;

    /// <summary>
    /// Accepts entities that have this component, whether or not HermitDotEffect is also present.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotDelayedInstantDamage {
        get {
            if (_matcherHermitDotDelayedInstantDamage == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotDelayedInstantDamage);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotDelayedInstantDamage = matcher;
            }

            return _matcherHermitDotDelayedInstantDamage;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotEffect;

    /// <summary>
    /// Differs from DotEffect. An entity with DotEffect but without HermitDotEffect fails here and
    /// passes DotEffect.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotEffect {
        get {
            if (_matcherHermitDotEffect == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotEffect);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotEffect = matcher;
            }

            return _matcherHermitDotEffect;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotGlobalSettings;

    /// <summary>
    /// The first read stores the matcher; each later read returns the stored one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotGlobalSettings {
        get {
            if (_matcherHermitDotGlobalSettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotGlobalSettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotGlobalSettings = matcher;
            }

            return _matcherHermitDotGlobalSettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHermitDotWeaponSettings;

    /// <summary>
    /// Combine with Weapon through AllOf to demand both components on the same entity.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HermitDotWeaponSettings {
        get {
            if (_matcherHermitDotWeaponSettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HermitDotWeaponSettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHermitDotWeaponSettings = matcher;
            }

            return _matcherHermitDotWeaponSettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHitVfxFromServer;

    /// <summary>
    /// A single-index matcher whose component name is taken from the lookup as it stands.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HitVfxFromServer {
        get {
            if (_matcherHitVfxFromServer == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HitVfxFromServer);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHitVfxFromServer = matcher;
            }

            return _matcherHitVfxFromServer;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherHitsAccumulator;

    /// <summary>
    /// Separate from HermitDotAccumulator. Each accumulator component is tested by its own matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> HitsAccumulator {
        get {
            if (_matcherHitsAccumulator == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.HitsAccumulator);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherHitsAccumulator = matcher;
            }

            return _matcherHitsAccumulator;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherImmortal;

    /// <summary>
    /// Immortal and Invulnerable are separate indices. AnyOf(Immortal, Invulnerable) accepts an
    /// entity that has either one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Immortal {
        get {
            if (_matcherImmortal == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Immortal);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherImmortal = matcher;
            }

            return _matcherImmortal;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherInput;

    /// <summary>
    /// Requires the Input component. The first read builds the matcher; later reads reuse it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Input {
        get {
            if (_matcherInput == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Input);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherInput = matcher;
            }

            return _matcherInput;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherInvader;

    /// <summary>
    /// Matches presence of Invader only. Whether the entity also carries Team or Character is not
    /// tested.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Invader {
        get {
            if (_matcherInvader == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Invader);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherInvader = matcher;
            }

            return _matcherInvader;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherInvisibilityAbility;

    /// <summary>
    /// Separate from Invisible. An ability entity holding InvisibilityAbility need not carry
    /// Invisible, and the reverse also holds.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> InvisibilityAbility {
        get {
            if (_matcherInvisibilityAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.InvisibilityAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherInvisibilityAbility = matcher;
            }

            return _matcherInvisibilityAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherInvisible;

    /// <summary>
    /// Worked case: AllOf(Character, Invisible) accepts characters that currently carry Invisible.
    /// This property alone accepts any entity with that component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Invisible {
        get {
            if (_matcherInvisible == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Invisible);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherInvisible = matcher;
            }

            return _matcherInvisible;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherInvulnerable;

    /// <summary>
    /// Built lazily. Its field is untouched until Invulnerable is read for the first time.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Invulnerable {
        get {
            if (_matcherInvulnerable == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Invulnerable);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherInvulnerable = matcher;
            }

            return _matcherInvulnerable;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherItemSpawner;

    /// <summary>
    /// Requires ItemSpawner. Spawners of other kinds, such as BotCharacterSpawner and
    /// TurretSpawner, have their own matchers.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ItemSpawner {
        get {
            if (_matcherItemSpawner == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ItemSpawner);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherItemSpawner = matcher;
            }

            return _matcherItemSpawner;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherKills;

    /// <summary>
    /// Kills and Deaths are matched independently. An entity tracking both passes AllOf(Kills,
    /// Deaths).
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Kills {
        get {
            if (_matcherKills == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Kills);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherKills = matcher;
            }

            return _matcherKills;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLastAcceptedDamage;

    /// <summary>
    /// Tests for LastAcceptedDamage only, without looking at any value stored in the component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LastAcceptedDamage {
        get {
            if (_matcherLastAcceptedDamage == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LastAcceptedDamage);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLastAcceptedDamage = matcher;
            }

            return _matcherLastAcceptedDamage;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLastActiveState;

    /// <summary>
    /// Cached after the first read. LastActiveState and LastKnownServerState each keep their own
    /// field.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LastActiveState {
        get {
            if (_matcherLastActiveState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LastActiveState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLastActiveState = matcher;
            }

            return _matcherLastActiveState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLastDeactivationReason;

    /// <summary>
    /// Requires the LastDeactivationReason component. Pair it with DeactivatedInThisFrame through
    /// AllOf to select entities carrying both.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LastDeactivationReason {
        get {
            if (_matcherLastDeactivationReason == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LastDeactivationReason);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLastDeactivationReason = matcher;
            }

            return _matcherLastDeactivationReason;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLastKnownServerState;

    /// <summary>
    /// Reads its index from ServerComponentsLookup.LastKnownServerState the first time only. The
    /// cached matcher keeps that number afterwards.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LastKnownServerState {
        get {
            if (_matcherLastKnownServerState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LastKnownServerState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLastKnownServerState = matcher;
            }

            return _matcherLastKnownServerState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLastSpawnedCharacter;

    /// <summary>
    /// Separate from SpawnedCharacter. An entity may carry LastSpawnedCharacter without
    /// SpawnedCharacter and would match only here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LastSpawnedCharacter {
        get {
            if (_matcherLastSpawnedCharacter == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LastSpawnedCharacter);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLastSpawnedCharacter = matcher;
            }

            return _matcherLastSpawnedCharacter;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLeaperAbility;

    /// <summary>
    /// A single-index matcher. Combine it with Ability via AllOf to restrict the selection to
    /// ability entities carrying LeaperAbility.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LeaperAbility {
        get {
            if (_matcherLeaperAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LeaperAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLeaperAbility = matcher;
            }

            return _matcherLeaperAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherLifeTime;

    /// <summary>
    /// Requires LifeTime. The matcher checks presence and does not examine the time stored in the
    /// component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> LifeTime {
        get {
            if (_matcherLifeTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.LifeTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherLifeTime = matcher;
            }

            return _matcherLifeTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherManualCooldown;

    /// <summary>
    /// ManualCooldown is one of several cooldown components, each tested by its own matcher. This
    /// one requires ManualCooldown alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ManualCooldown {
        get {
            if (_matcherManualCooldown == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ManualCooldown);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherManualCooldown = matcher;
            }

            return _matcherManualCooldown;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMaxHealth;

    /// <summary>
    /// Worked case: an entity with MaxHealth but no Health passes this matcher and fails Health.
    /// AllOf(Health, MaxHealth) rejects it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MaxHealth {
        get {
            if (_matcherMaxHealth == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MaxHealth);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMaxHealth = matcher;
            }

            return _matcherMaxHealth;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMechCount;

    /// <summary>
    /// Built once on first access and returned from the field afterwards.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MechCount {
        get {
            if (_matcherMechCount == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MechCount);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMechCount = matcher;
            }

            return _matcherMechCount;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMetaPartOf;

    /// <summary>
    /// MetaPartOf, MetaRef and MetaSourceLink are three independent matchers. Matching one implies
    /// nothing about the other two.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MetaPartOf {
        get {
            if (_matcherMetaPartOf == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MetaPartOf);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMetaPartOf = matcher;
            }

            return _matcherMetaPartOf;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMetaRef;

    /// <summary>
    /// Requires MetaRef only. Its field is filled on the first read and reused after that.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MetaRef {
        get {
            if (_matcherMetaRef == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MetaRef);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMetaRef = matcher;
            }

            return _matcherMetaRef;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMetaSourceLink;

    /// <summary>
    /// A presence test for MetaSourceLink. Combine with MetaRef through AnyOf to accept an entity
    /// holding either.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MetaSourceLink {
        get {
            if (_matcherMetaSourceLink == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MetaSourceLink);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMetaSourceLink = matcher;
            }

            return _matcherMetaSourceLink;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMobilityPerkDescription;

    /// <summary>
    /// One of several perk description matchers. This one requires MobilityPerkDescription and
    /// ignores the others.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MobilityPerkDescription {
        get {
            if (_matcherMobilityPerkDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MobilityPerkDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMobilityPerkDescription = matcher;
            }

            return _matcherMobilityPerkDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMultipleCooldown;

    /// <summary>
    /// Requires MultipleCooldown. It does not require MultipleCooldownDescription, which has its
    /// own matcher directly below.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MultipleCooldown {
        get {
            if (_matcherMultipleCooldown == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MultipleCooldown);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMultipleCooldown = matcher;
            }

            return _matcherMultipleCooldown;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherMultipleCooldownDescription;

    /// <summary>
    /// Worked case: AllOf(MultipleCooldown, MultipleCooldownDescription) accepts an entity carrying
    /// both. This property accepts any entity carrying the description alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> MultipleCooldownDescription {
        get {
            if (_matcherMultipleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.MultipleCooldownDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherMultipleCooldownDescription = matcher;
            }

            return _matcherMultipleCooldownDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherName;

    /// <summary>
    /// Separate from PlayerName. Each name-like component is matched through its own lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Name {
        get {
            if (_matcherName == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Name);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherName = matcher;
            }

            return _matcherName;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherOnline;

    /// <summary>
    /// Requires Online. The first read builds the matcher, and the same object is returned from
    /// then on.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Online {
        get {
            if (_matcherOnline == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Online);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherOnline = matcher;
            }

            return _matcherOnline;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherOwnerId;

    /// <summary>
    /// Matches entities that carry OwnerId, regardless of which owner the component names.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> OwnerId {
        get {
            if (_matcherOwnerId == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.OwnerId);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherOwnerId = matcher;
            }

            return _matcherOwnerId;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherParent;

    /// <summary>
    /// Tests that the Parent component is present. It places no condition on the entity the
    /// component may point to.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Parent {
        get {
            if (_matcherParent == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Parent);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherParent = matcher;
            }

            return _matcherParent;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPassiveShieldActivationSettings;

    /// <summary>
    /// PassiveShieldActivationSettings, PassiveShield and PassiveShieldState read three separate
    /// lookup entries and are cached separately.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PassiveShieldActivationSettings {
        get {
            if (_matcherPassiveShieldActivationSettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PassiveShieldActivationSettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPassiveShieldActivationSettings = matcher;
            }

            return _matcherPassiveShieldActivationSettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPassiveShield;

    /// <summary>
    /// Requires PassiveShield alone. AllOf(PassiveShield, PassiveShieldState) selects entities that
    /// carry both.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PassiveShield {
        get {
            if (_matcherPassiveShield == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PassiveShield);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPassiveShield = matcher;
            }

            return _matcherPassiveShield;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPassiveShieldState;

    /// <summary>
    /// Built on first read. Later reads of PassiveShieldState return the cached instance.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PassiveShieldState {
        get {
            if (_matcherPassiveShieldState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PassiveShieldState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPassiveShieldState = matcher;
            }

            return _matcherPassiveShieldState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPhysicsMoveBehaviour;

    /// <summary>
    /// One of three Physics-prefixed matchers. Each requires only its own component and is built
    /// independently.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PhysicsMoveBehaviour {
        get {
            if (_matcherPhysicsMoveBehaviour == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PhysicsMoveBehaviour);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPhysicsMoveBehaviour = matcher;
            }

            return _matcherPhysicsMoveBehaviour;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPhysicsMoveSpeedFactor;

    /// <summary>
    /// Requires PhysicsMoveSpeedFactor only, whatever factor value the component holds.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PhysicsMoveSpeedFactor {
        get {
            if (_matcherPhysicsMoveSpeedFactor == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PhysicsMoveSpeedFactor);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPhysicsMoveSpeedFactor = matcher;
            }

            return _matcherPhysicsMoveSpeedFactor;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPhysicsUnderExternalForces;

    /// <summary>
    /// Worked case: AllOf(PhysicsMoveBehaviour, PhysicsUnderExternalForces) accepts an entity
    /// carrying both. This property alone also accepts one that lacks PhysicsMoveBehaviour.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PhysicsUnderExternalForces {
        get {
            if (_matcherPhysicsUnderExternalForces == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PhysicsUnderExternalForces);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPhysicsUnderExternalForces = matcher;
            }

            return _matcherPhysicsUnderExternalForces;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPlayerName;

    /// <summary>
    /// Matches PlayerName. The separate Name matcher above reads a different lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PlayerName {
        get {
            if (_matcherPlayerName == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PlayerName);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPlayerName = matcher;
            }

            return _matcherPlayerName;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPosition;

    /// <summary>
    /// Requires Position. Combine it with Velocity through AllOf to select entities that have both
    /// components.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Position {
        get {
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Position);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcessAfter;

    /// <summary>
    /// ProcessAfter, ProcessAfterDelay, ProcessBefore, ProcessBeforeDelay, Process and ProcessDelay
    /// are six independent single-index matchers, each cached in its own field.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ProcessAfter {
        get {
            if (_matcherProcessAfter == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ProcessAfter);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcessAfter = matcher;
            }

            return _matcherProcessAfter;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcessAfterDelay;

    /// <summary>
    /// Requires ProcessAfterDelay only. ProcessAfter is a different lookup entry, so an entity with
    /// just ProcessAfter fails here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ProcessAfterDelay {
        get {
            if (_matcherProcessAfterDelay == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ProcessAfterDelay);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcessAfterDelay = matcher;
            }

            return _matcherProcessAfterDelay;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcessBefore;

    /// <summary>
    /// Built lazily on the first read of ProcessBefore and reused afterwards.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ProcessBefore {
        get {
            if (_matcherProcessBefore == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ProcessBefore);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcessBefore = matcher;
            }

            return _matcherProcessBefore;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcessBeforeDelay;

    /// <summary>
    /// Worked case: AnyOf(ProcessAfterDelay, ProcessBeforeDelay) accepts an entity carrying either
    /// delay component. This property requires ProcessBeforeDelay specifically.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ProcessBeforeDelay {
        get {
            if (_matcherProcessBeforeDelay == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ProcessBeforeDelay);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcessBeforeDelay = matcher;
            }

            return _matcherProcessBeforeDelay;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcess;

    /// <summary>
    /// Requires Process. The other five Process-prefixed matchers are unaffected by reading this
    /// one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Process {
        get {
            if (_matcherProcess == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Process);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcess = matcher;
            }

            return _matcherProcess;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherProcessDelay;

    /// <summary>
    /// Tests that ProcessDelay is present. The delay value inside the component is not examined.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ProcessDelay {
        get {
            if (_matcherProcessDelay == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ProcessDelay);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherProcessDelay = matcher;
            }

            return _matcherProcessDelay;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherPuskarAbility;

    /// <summary>
    /// A single-index matcher for PuskarAbility. AllOf(Ability, PuskarAbility) narrows the
    /// selection to ability entities that carry it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> PuskarAbility {
        get {
            if (_matcherPuskarAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.PuskarAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherPuskarAbility = matcher;
            }

            return _matcherPuskarAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherRelatedToAbility;

    /// <summary>
    /// Requires RelatedToAbility. The component's link target plays no part in matching.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> RelatedToAbility {
        get {
            if (_matcherRelatedToAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.RelatedToAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherRelatedToAbility = matcher;
            }

            return _matcherRelatedToAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherReloadsCount;

    /// <summary>
    /// Cached after the first read. Each later read of ReloadsCount returns the same object.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ReloadsCount {
        get {
            if (_matcherReloadsCount == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ReloadsCount);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherReloadsCount = matcher;
            }

            return _matcherReloadsCount;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherRepairPerkBoost;

    /// <summary>
    /// Separate from RepairPerkDescription. An entity may carry RepairPerkBoost without the
    /// description and would match only here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> RepairPerkBoost {
        get {
            if (_matcherRepairPerkBoost == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.RepairPerkBoost);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherRepairPerkBoost = matcher;
            }

            return _matcherRepairPerkBoost;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherRepairPerkDescription;

    /// <summary>
    /// Requires RepairPerkDescription alone and is independent of the other perk description
    /// matchers.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> RepairPerkDescription {
        get {
            if (_matcherRepairPerkDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.RepairPerkDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherRepairPerkDescription = matcher;
            }

            return _matcherRepairPerkDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherReplication;

    /// <summary>
    /// Replication, ReplicationFps, ReplicationId and ReplicationManager are four independent
    /// matchers. This one tests the base Replication component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Replication {
        get {
            if (_matcherReplication == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Replication);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherReplication = matcher;
            }

            return _matcherReplication;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherReplicationFps;

    /// <summary>
    /// Requires ReplicationFps only. Its index is read from the lookup on the first read.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ReplicationFps {
        get {
            if (_matcherReplicationFps == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ReplicationFps);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherReplicationFps = matcher;
            }

            return _matcherReplicationFps;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherReplicationId;

    /// <summary>
    /// Worked case: AllOf(Replication, ReplicationId) accepts an entity carrying both. This
    /// property alone also accepts one that has ReplicationId without Replication.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ReplicationId {
        get {
            if (_matcherReplicationId == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ReplicationId);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherReplicationId = matcher;
            }

            return _matcherReplicationId;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherReplicationManager;

    /// <summary>
    /// Built once and reused afterwards. Matches any entity carrying ReplicationManager.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ReplicationManager {
        get {
            if (_matcherReplicationManager == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ReplicationManager);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherReplicationManager = matcher;
            }

            return _matcherReplicationManager;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherResetBeaconsGlobalEvent;

    /// <summary>
    /// Requires this event component. It is separate from GrantBeaconPointsToTeamGlobalEvent above.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ResetBeaconsGlobalEvent {
        get {
            if (_matcherResetBeaconsGlobalEvent == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ResetBeaconsGlobalEvent);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherResetBeaconsGlobalEvent = matcher;
            }

            return _matcherResetBeaconsGlobalEvent;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSelfEnergyShield;

    /// <summary>
    /// SelfEnergyShield is matched apart from SelfEnergyShieldRef and the faction perk trigger
    /// description. Each has its own field.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SelfEnergyShield {
        get {
            if (_matcherSelfEnergyShield == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SelfEnergyShield);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSelfEnergyShield = matcher;
            }

            return _matcherSelfEnergyShield;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSelfEnergyShieldFactionPerkTriggerDescription;

    /// <summary>
    /// Requires this trigger description component only. The first read builds and caches the
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SelfEnergyShieldFactionPerkTriggerDescription {
        get {
            if (_matcherSelfEnergyShieldFactionPerkTriggerDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SelfEnergyShieldFactionPerkTriggerDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSelfEnergyShieldFactionPerkTriggerDescription = matcher;
            }

            return _matcherSelfEnergyShieldFactionPerkTriggerDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSelfEnergyShieldRef;

    /// <summary>
    /// Separate from SelfEnergyShield. An entity holding only the Ref component matches here and
    /// fails SelfEnergyShield.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SelfEnergyShieldRef {
        get {
            if (_matcherSelfEnergyShieldRef == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SelfEnergyShieldRef);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSelfEnergyShieldRef = matcher;
            }

            return _matcherSelfEnergyShieldRef;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShieldAbilitySettings;

    /// <summary>
    /// Requires ShieldAbilitySettings. It does not require Shield, which has its own matcher
    /// directly below.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ShieldAbilitySettings {
        get {
            if (_matcherShieldAbilitySettings == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ShieldAbilitySettings);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShieldAbilitySettings = matcher;
            }

            return _matcherShieldAbilitySettings;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShield;

    /// <summary>
    /// Worked case: AnyOf(Shield, PassiveShield, SelfEnergyShield) accepts an entity with any of
    /// the three. This property needs Shield itself.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Shield {
        get {
            if (_matcherShield == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Shield);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShield = matcher;
            }

            return _matcherShield;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShoot;

    /// <summary>
    /// Requires Shoot. The first read builds the matcher, and later reads return the cached one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Shoot {
        get {
            if (_matcherShoot == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Shoot);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShoot = matcher;
            }

            return _matcherShoot;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShootFrame;

    /// <summary>
    /// Separate from Shoot. An entity may carry ShootFrame without Shoot and would match only here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ShootFrame {
        get {
            if (_matcherShootFrame == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ShootFrame);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShootFrame = matcher;
            }

            return _matcherShootFrame;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShooterBeholderLastSeenFrame;

    /// <summary>
    /// Tests that ShooterBeholderLastSeenFrame is present, without examining the frame value it
    /// holds.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ShooterBeholderLastSeenFrame {
        get {
            if (_matcherShooterBeholderLastSeenFrame == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ShooterBeholderLastSeenFrame);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShooterBeholderLastSeenFrame = matcher;
            }

            return _matcherShooterBeholderLastSeenFrame;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShotDelay;

    /// <summary>
    /// Requires ShotDelay only. SwarmShootDelay is a different lookup entry further down.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ShotDelay {
        get {
            if (_matcherShotDelay == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ShotDelay);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShotDelay = matcher;
            }

            return _matcherShotDelay;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherShotsCount;

    /// <summary>
    /// Built lazily on the first read of ShotsCount. The cached matcher is returned from then on.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ShotsCount {
        get {
            if (_matcherShotsCount == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ShotsCount);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherShotsCount = matcher;
            }

            return _matcherShotsCount;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSimpleCooldown;

    /// <summary>
    /// Requires SimpleCooldown, independent of ManualCooldown, MultipleCooldown and ToggleCooldown.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SimpleCooldown {
        get {
            if (_matcherSimpleCooldown == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SimpleCooldown);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSimpleCooldown = matcher;
            }

            return _matcherSimpleCooldown;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSimpleCooldownDescription;

    /// <summary>
    /// Worked case: AllOf(SimpleCooldown, SimpleCooldownDescription) accepts entities carrying
    /// both. This property accepts any entity carrying the description alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SimpleCooldownDescription {
        get {
            if (_matcherSimpleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SimpleCooldownDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSimpleCooldownDescription = matcher;
            }

            return _matcherSimpleCooldownDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSpawnDelayRequired;

    /// <summary>
    /// Requires SpawnDelayRequired. It is independent of SpawnRequest and SpawnPoint.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SpawnDelayRequired {
        get {
            if (_matcherSpawnDelayRequired == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SpawnDelayRequired);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSpawnDelayRequired = matcher;
            }

            return _matcherSpawnDelayRequired;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSpawnPoint;

    /// <summary>
    /// A presence test for SpawnPoint. Combine it with Position through AllOf when a located spawn
    /// point is needed.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SpawnPoint {
        get {
            if (_matcherSpawnPoint == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SpawnPoint);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSpawnPoint = matcher;
            }

            return _matcherSpawnPoint;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSpawnRequest;

    /// <summary>
    /// Requires SpawnRequest. The first read builds the matcher and later reads reuse it.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SpawnRequest {
        get {
            if (_matcherSpawnRequest == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SpawnRequest);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSpawnRequest = matcher;
            }

            return _matcherSpawnRequest;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSpawnedCharacter;

    /// <summary>
    /// Separate from LastSpawnedCharacter and Character. This matcher requires SpawnedCharacter
    /// alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SpawnedCharacter {
        get {
            if (_matcherSpawnedCharacter == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SpawnedCharacter);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSpawnedCharacter = matcher;
            }

            return _matcherSpawnedCharacter;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSrvClientPeer;

    /// <summary>
    /// Srv-prefixed names are used as they stand. This one requires SrvClientPeer only.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SrvClientPeer {
        get {
            if (_matcherSrvClientPeer == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SrvClientPeer);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSrvClientPeer = matcher;
            }

            return _matcherSrvClientPeer;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSrvLastReceivedMessageTime;

    /// <summary>
    /// Tests that SrvLastReceivedMessageTime is present. The time value inside the component is not
    /// compared.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SrvLastReceivedMessageTime {
        get {
            if (_matcherSrvLastReceivedMessageTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SrvLastReceivedMessageTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSrvLastReceivedMessageTime = matcher;
            }

            return _matcherSrvLastReceivedMessageTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSrvOverwriteDamage;

    /// <summary>
    /// Requires SrvOverwriteDamage. It is cached in its own field, apart from the other
    /// Srv-prefixed matchers.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SrvOverwriteDamage {
        get {
            if (_matcherSrvOverwriteDamage == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SrvOverwriteDamage);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSrvOverwriteDamage = matcher;
            }

            return _matcherSrvOverwriteDamage;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSrvPlayerIdentity;

    /// <summary>
    /// Built on the first read. AllOf(SrvPlayerIdentity, SrvClientPeer) selects entities that carry
    /// both components.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SrvPlayerIdentity {
        get {
            if (_matcherSrvPlayerIdentity == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SrvPlayerIdentity);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSrvPlayerIdentity = matcher;
            }

            return _matcherSrvPlayerIdentity;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSubAbility;

    /// <summary>
    /// Requires SubAbility only. An entity with both Ability and SubAbility matches this matcher
    /// and Ability individually.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SubAbility {
        get {
            if (_matcherSubAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SubAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSubAbility = matcher;
            }

            return _matcherSubAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSupportPerkDescription;

    /// <summary>
    /// A single-index perk description matcher. It ignores the mobility, repair and annihilation
    /// descriptions.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SupportPerkDescription {
        get {
            if (_matcherSupportPerkDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SupportPerkDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSupportPerkDescription = matcher;
            }

            return _matcherSupportPerkDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmAbilityBlocked;

    /// <summary>
    /// Separate from SwarmAbility. An entity can carry SwarmAbilityBlocked without SwarmAbility and
    /// would match only here.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmAbilityBlocked {
        get {
            if (_matcherSwarmAbilityBlocked == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmAbilityBlocked);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmAbilityBlocked = matcher;
            }

            return _matcherSwarmAbilityBlocked;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmAbility;

    /// <summary>
    /// Requires SwarmAbility. The six Swarm-prefixed matchers each read their own lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmAbility {
        get {
            if (_matcherSwarmAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmAbility = matcher;
            }

            return _matcherSwarmAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmAbilityReference;

    /// <summary>
    /// Worked case: AllOf(SwarmAbility, SwarmAbilityReference) accepts an entity carrying both.
    /// This property alone also accepts one that holds only the reference.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmAbilityReference {
        get {
            if (_matcherSwarmAbilityReference == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmAbilityReference);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmAbilityReference = matcher;
            }

            return _matcherSwarmAbilityReference;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmServerState;

    /// <summary>
    /// Requires SwarmServerState. It is built lazily and reused after the first read.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmServerState {
        get {
            if (_matcherSwarmServerState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmServerState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmServerState = matcher;
            }

            return _matcherSwarmServerState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmShootDelay;

    /// <summary>
    /// Separate from ShotDelay. This matcher requires SwarmShootDelay only.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmShootDelay {
        get {
            if (_matcherSwarmShootDelay == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmShootDelay);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmShootDelay = matcher;
            }

            return _matcherSwarmShootDelay;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSwarmWeapon;

    /// <summary>
    /// Requires SwarmWeapon. Combine it with Weapon through AllOf to demand both on one entity.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SwarmWeapon {
        get {
            if (_matcherSwarmWeapon == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SwarmWeapon);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSwarmWeapon = matcher;
            }

            return _matcherSwarmWeapon;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherSystemTime;

    /// <summary>
    /// One of the four time-named matchers. It requires SystemTime alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> SystemTime {
        get {
            if (_matcherSystemTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.SystemTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherSystemTime = matcher;
            }

            return _matcherSystemTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTargetedByBoss;

    /// <summary>
    /// Tests that TargetedByBoss is present. The component's contents do not affect matching.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TargetedByBoss {
        get {
            if (_matcherTargetedByBoss == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TargetedByBoss);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTargetedByBoss = matcher;
            }

            return _matcherTargetedByBoss;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTdmGameState;

    /// <summary>
    /// Requires TdmGameState. It is independent of GameState and BeaconRushGameState.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TdmGameState {
        get {
            if (_matcherTdmGameState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TdmGameState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTdmGameState = matcher;
            }

            return _matcherTdmGameState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTeam;

    /// <summary>
    /// Requires Team. Entities lacking Team fail this matcher whatever other components they hold.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Team {
        get {
            if (_matcherTeam == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Team);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTeam = matcher;
            }

            return _matcherTeam;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTeamsGameFinish;

    /// <summary>
    /// Built on the first read. It requires TeamsGameFinish and is separate from FfaGameFinished.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TeamsGameFinish {
        get {
            if (_matcherTeamsGameFinish == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TeamsGameFinish);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTeamsGameFinish = matcher;
            }

            return _matcherTeamsGameFinish;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTickTime;

    /// <summary>
    /// Requires TickTime. Ticks, just below, reads a different lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TickTime {
        get {
            if (_matcherTickTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TickTime);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTickTime = matcher;
            }

            return _matcherTickTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTicks;

    /// <summary>
    /// Requires Ticks only. The count held in the component is not examined.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Ticks {
        get {
            if (_matcherTicks == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Ticks);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTicks = matcher;
            }

            return _matcherTicks;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTime;

    /// <summary>
    /// Requires the component registered as Time. It is independent of GameTime, SystemTime and
    /// TickTime.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Time {
        get {
            if (_matcherTime == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Time);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTime = matcher;
            }

            return _matcherTime;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherToggleCooldown;

    /// <summary>
    /// Requires ToggleCooldown. ToggleCooldownDescription and ToggleCooldownState each have their
    /// own matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ToggleCooldown {
        get {
            if (_matcherToggleCooldown == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ToggleCooldown);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherToggleCooldown = matcher;
            }

            return _matcherToggleCooldown;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherToggleCooldownDescription;

    /// <summary>
    /// Worked case: AllOf(ToggleCooldown, ToggleCooldownDescription) accepts entities with both.
    /// This property alone also accepts one holding only the description.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ToggleCooldownDescription {
        get {
            if (_matcherToggleCooldownDescription == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ToggleCooldownDescription);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherToggleCooldownDescription = matcher;
            }

            return _matcherToggleCooldownDescription;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherToggleCooldownState;

    /// <summary>
    /// Tests that ToggleCooldownState is present, without examining the state value.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ToggleCooldownState {
        get {
            if (_matcherToggleCooldownState == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ToggleCooldownState);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherToggleCooldownState = matcher;
            }

            return _matcherToggleCooldownState;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTotalBlockedDamageStatistic;

    /// <summary>
    /// One of three Total-prefixed statistic matchers. This one requires
    /// TotalBlockedDamageStatistic alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TotalBlockedDamageStatistic {
        get {
            if (_matcherTotalBlockedDamageStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TotalBlockedDamageStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTotalBlockedDamageStatistic = matcher;
            }

            return _matcherTotalBlockedDamageStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTotalDamageStatistic;

    /// <summary>
    /// Requires TotalDamageStatistic. It is separate from DamageStatistic above.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TotalDamageStatistic {
        get {
            if (_matcherTotalDamageStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TotalDamageStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTotalDamageStatistic = matcher;
            }

            return _matcherTotalDamageStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTotalTakenDamageStatistic;

    /// <summary>
    /// Built lazily. AnyOf over the three Total-prefixed properties accepts an entity tracking any
    /// one of them.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TotalTakenDamageStatistic {
        get {
            if (_matcherTotalTakenDamageStatistic == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TotalTakenDamageStatistic);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTotalTakenDamageStatistic = matcher;
            }

            return _matcherTotalTakenDamageStatistic;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTowerRotation;

    /// <summary>
    /// Requires TowerRotation. It is independent of BodyRotation.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TowerRotation {
        get {
            if (_matcherTowerRotation == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TowerRotation);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTowerRotation = matcher;
            }

            return _matcherTowerRotation;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTransportModeAbility;

    /// <summary>
    /// A single-index matcher for TransportModeAbility. AllOf(Ability, TransportModeAbility)
    /// narrows the selection to ability entities.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TransportModeAbility {
        get {
            if (_matcherTransportModeAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TransportModeAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTransportModeAbility = matcher;
            }

            return _matcherTransportModeAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTurret;

    /// <summary>
    /// Requires Turret. TurretSpawner and BigTurretBoss read different lookup entries.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Turret {
        get {
            if (_matcherTurret == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Turret);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTurret = matcher;
            }

            return _matcherTurret;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherTurretSpawner;

    /// <summary>
    /// Cached after the first read. It requires TurretSpawner and ignores Turret.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> TurretSpawner {
        get {
            if (_matcherTurretSpawner == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.TurretSpawner);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherTurretSpawner = matcher;
            }

            return _matcherTurretSpawner;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherUltraShieldAbility;

    /// <summary>
    /// Requires UltraShieldAbility only. Shield and SelfEnergyShield are matched elsewhere in this
    /// class.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> UltraShieldAbility {
        get {
            if (_matcherUltraShieldAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.UltraShieldAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherUltraShieldAbility = matcher;
            }

            return _matcherUltraShieldAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherUniqueSourceDotEffect;

    /// <summary>
    /// Requires UniqueSourceDotEffect. An entity with DotEffect alone fails this matcher.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> UniqueSourceDotEffect {
        get {
            if (_matcherUniqueSourceDotEffect == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.UniqueSourceDotEffect);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherUniqueSourceDotEffect = matcher;
            }

            return _matcherUniqueSourceDotEffect;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherUseHealthRegenerationActivateBorder;

    /// <summary>
    /// Distinct from HealthRegenerationActivateBorder. An entity may carry this Use-prefixed
    /// component without that one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> UseHealthRegenerationActivateBorder {
        get {
            if (_matcherUseHealthRegenerationActivateBorder == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.UseHealthRegenerationActivateBorder);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherUseHealthRegenerationActivateBorder = matcher;
            }

            return _matcherUseHealthRegenerationActivateBorder;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherVelocity;

    /// <summary>
    /// Requires Velocity. Combine it with Position through AllOf to select entities that have both.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Velocity {
        get {
            if (_matcherVelocity == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Velocity);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherVelocity = matcher;
            }

            return _matcherVelocity;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherViewDirection;

    /// <summary>
    /// Requires ViewDirection only. It is independent of Direction.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ViewDirection {
        get {
            if (_matcherViewDirection == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ViewDirection);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherViewDirection = matcher;
            }

            return _matcherViewDirection;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherVisibilityTrackAbility;

    /// <summary>
    /// Built on the first read. It requires VisibilityTrackAbility and ignores InvisibilityAbility.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> VisibilityTrackAbility {
        get {
            if (_matcherVisibilityTrackAbility == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.VisibilityTrackAbility);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherVisibilityTrackAbility = matcher;
            }

            return _matcherVisibilityTrackAbility;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponBurstSize;

    /// <summary>
    /// The Weapon-prefixed matchers each read their own lookup entry. This one requires
    /// WeaponBurstSize alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponBurstSize {
        get {
            if (_matcherWeaponBurstSize == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponBurstSize);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponBurstSize = matcher;
            }

            return _matcherWeaponBurstSize;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponClip;

    /// <summary>
    /// Requires WeaponClip. WeaponClipReloading, just below, is a separate component.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponClip {
        get {
            if (_matcherWeaponClip == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponClip);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponClip = matcher;
            }

            return _matcherWeaponClip;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponClipReloading;

    /// <summary>
    /// Worked case: AllOf(WeaponClip, WeaponClipReloading) accepts an entity carrying both. This
    /// property alone also accepts an entity that lacks WeaponClip.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponClipReloading {
        get {
            if (_matcherWeaponClipReloading == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponClipReloading);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponClipReloading = matcher;
            }

            return _matcherWeaponClipReloading;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeapon;

    /// <summary>
    /// Requires the base Weapon component. The other Weapon-prefixed matchers are not built by
    /// reading this one.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> Weapon {
        get {
            if (_matcherWeapon == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.Weapon);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeapon = matcher;
            }

            return _matcherWeapon;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponMetaDefinitions;

    /// <summary>
    /// Tests that WeaponMetaDefinitions is present. The definitions inside are not examined.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponMetaDefinitions {
        get {
            if (_matcherWeaponMetaDefinitions == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponMetaDefinitions);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponMetaDefinitions = matcher;
            }

            return _matcherWeaponMetaDefinitions;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponMultipleTargets;

    /// <summary>
    /// Separate from AimMultipleTargets. This matcher requires WeaponMultipleTargets alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponMultipleTargets {
        get {
            if (_matcherWeaponMultipleTargets == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponMultipleTargets);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponMultipleTargets = matcher;
            }

            return _matcherWeaponMultipleTargets;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponShootingTimePoints;

    /// <summary>
    /// Cached after the first read. It requires WeaponShootingTimePoints only.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponShootingTimePoints {
        get {
            if (_matcherWeaponShootingTimePoints == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponShootingTimePoints);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponShootingTimePoints = matcher;
            }

            return _matcherWeaponShootingTimePoints;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherWeaponTimeout;

    /// <summary>
    /// Requires WeaponTimeout. It does not also require Weapon.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> WeaponTimeout {
        get {
            if (_matcherWeaponTimeout == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.WeaponTimeout);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherWeaponTimeout = matcher;
            }

            return _matcherWeaponTimeout;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherZoneBeholder;

    /// <summary>
    /// Requires ZoneBeholder. ShooterBeholderLastSeenFrame is a different lookup entry.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ZoneBeholder {
        get {
            if (_matcherZoneBeholder == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ZoneBeholder);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherZoneBeholder = matcher;
            }

            return _matcherZoneBeholder;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherZoneOwners;

    /// <summary>
    /// One of three Zone-prefixed matchers. It requires ZoneOwners alone.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ZoneOwners {
        get {
            if (_matcherZoneOwners == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ZoneOwners);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherZoneOwners = matcher;
            }

            return _matcherZoneOwners;
        }
    }
    static Entitas.IMatcher<ServerEntity> _matcherZonePopulated;

    /// <summary>
    /// The last cached property. Like the others, it builds on its first read and returns the
    /// stored matcher afterwards.
    /// </summary>
    public static Entitas.IMatcher<ServerEntity> ZonePopulated {
        get {
            if (_matcherZonePopulated == null) {
                var matcher = (Entitas.Matcher<ServerEntity>)Entitas.Matcher<ServerEntity>.AllOf(ServerComponentsLookup.ZonePopulated);
                matcher.componentNames = ServerComponentsLookup.componentNames;
                _matcherZonePopulated = matcher;
            }

            return _matcherZonePopulated;
        }
    }

    /// <summary>
    /// Passes the raw component indices straight to Entitas. Unlike the cached properties, it
    /// builds a new matcher on every call and does not assign componentNames itself.
    /// </summary>
    public static Entitas.IAllOfMatcher<ServerEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<ServerEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines the given matchers' indices into one all-of matcher, so an entity must carry every
    /// listed component. Example: AllOf(Health, MaxHealth) rejects an entity that has only Health.
    /// </summary>
    public static Entitas.IAllOfMatcher<ServerEntity> AllOf(params Entitas.IMatcher<ServerEntity>[] matchers) {
        return Entitas.Matcher<ServerEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds a fresh any-of matcher from raw indices on each call. An entity passes if it holds at
    /// least one listed component, and this method sets no componentNames.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ServerEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<ServerEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Accepts an entity that holds any component of the given matchers, for example
    /// AnyOf(Immortal, Invulnerable). A new matcher is built per call, so callers that need it
    /// repeatedly should keep their own reference.
    /// </summary>
    public static Entitas.IAnyOfMatcher<ServerEntity> AnyOf(params Entitas.IMatcher<ServerEntity>[] matchers) {
        return Entitas.Matcher<ServerEntity>.AnyOf(matchers);
    }
}
