/*
 * Builds the server's per-tick system list for one room. The constructor creates the shared
 * managers, registers ability and world modules into a ServerGamePipeline, and appends the opening
 * systems (time, cooldowns, activation, joining, warm-up, cheats, inbound replication, AI,
 * processes) to a ServerExecutionPipeline. Game-mode code then calls the public Add methods: most
 * append straight to that pipeline, while finish conditions are held in a list. Build appends the
 * remaining stages, splices the module groups in through the Embed calls at fixed points, and
 * returns the pipeline, so mode-specific systems sit between the constructor's systems and
 * Build's.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GameStatistics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.BossEventsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Quests;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Managers;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Performance;
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes
{
    public sealed partial class GameModeBuilder
    {
        /// <summary>
        /// Handed to the join, quest-statistics and initial-data systems so they act on this room.
        /// </summary>
        private readonly Room _room;
        private readonly Jas.Meta.Model.Config.JasGameConfig _gameConfig;
        private readonly MatchedPlayer[] _matchedPlayers;
        private readonly IEntityIdentityFactory _entityIdentityFactory;
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly ISrvNetworkService _networkService;
        /// <summary>
        /// One resolver is shared by the join, AI, boss-module and cheat bot-spawn systems, so they
        /// all work on the same set of AI brains.
        /// </summary>
        private readonly AiServerBrainResolver _aiBrainResolver;
        private readonly bool _allowCheats;
        /// <summary>
        /// The pipeline that Build returns; every direct Add in this class appends to it in call
        /// order.
        /// </summary>
        private readonly ServerExecutionPipeline _feature;
        /// <summary>
        /// One set is shared by ReplicateClientStateOnServerSystem and
        /// ServerSendDeltaNetSyncSystem, so the inbound and outbound replication systems work on
        /// the same collection of removed entity ids.
        /// </summary>
        private readonly HashSet<uint> _roomRemovedEntities;
        /// <summary>
        /// Created by this builder and passed to the join system, the boss module and the cheat bot
        /// spawner.
        /// </summary>
        private readonly IActorsManager _actorsManager;
        private readonly ITeamManager _teamManager;
        private readonly IGameServerClient _gameServerClient;
        /// <summary>
        /// Finish conditions wait here until Build, which adds them after death handling no matter
        /// when a mode registered them; conditions added after Build never reach the pipeline.
        /// </summary>
        private readonly List<IExecuteSystem> _finishGameConditions;
        /// <summary>
        /// Modules register their systems here by group, and each group reaches _feature only where
        /// an Embed call splices it in.
        /// </summary>
        private readonly ServerGamePipeline _pipeline;
        private readonly GameServerSettings _settings;
        /// <summary>
        /// Created here and used only by the damage-zone module.
        /// </summary>
        private readonly DamageGroupIdManager _damageGroupIdManager;

        /// <summary>
        /// The order of the Add calls below sets the execution order of the opening systems, so
        /// time and game-time systems come first and process execution comes last.
        /// </summary>
        public GameModeBuilder(Room room, Jas.Meta.Model.Config.JasGameConfig gameConfig, MatchedPlayer[] matchedPlayers, Contexts contexts,
            ITimeService timeService, ISrvNetworkService networkService,
            ITeamManager teamManager, IGameServerClient gameServerClient,
            GameServerSettings settings)
        {
            // Kept local because only ActorsManager uses it.
            var actorIdentityFactory = new DefaultActorIdentityFactory();
            _entityIdentityFactory = new DefaultEntityIdentityFactory();
            _room = room;
            _gameConfig = gameConfig;
            _matchedPlayers = matchedPlayers;
            _actorsManager = new ActorsManager(contexts, actorIdentityFactory, timeService);
            _teamManager = teamManager;
            _gameServerClient = gameServerClient;
            _finishGameConditions = new List<IExecuteSystem>();
            _roomRemovedEntities = new HashSet<uint>();
            _contexts = contexts;
            _timeService = timeService;
            _networkService = networkService;
            // Read once, and the flag decides whether the cheat systems and the cheat bot spawner
            // are added; the join system also receives it.
            _allowCheats = settings.AllowCheats;
            _feature = new ServerExecutionPipeline(contexts);
            _aiBrainResolver = new AiServerBrainResolver(contexts);
            _pipeline = new ServerGamePipeline(contexts);
            _settings = settings;
            _damageGroupIdManager = new DamageGroupIdManager();

            // This call only registers into _pipeline, while every call after it appends to
            // _feature.
            RegisterGameModules();
            AddTimeSystems();
            AddGameTimeSystem();
            AddCooldownSystem();
            AddActivationSystem();
            AddPlayerJoinSystem();
            AddWarmUpSystems();
            AddCommonCheats();
            AddMatchCompleteSystems();
            AddReplicationFromClientToServer();
            AddTrackClientActivitySystems();
            AddAiSystems();
            AddOnGameStartHandler();
            AddProcessSystems();
        }

        /// <summary>
        /// Each call appends the whole tail again, so call it once, after all mode-specific Add
        /// calls; the zone voting system added first pairs with ServerZoneCleanVotingEventsSystem
        /// at the end of AddRecycleSystems.
        /// </summary>
        public ServerExecutionPipeline Build()
        {
            _feature.Add(new ServerZoneVotingSystem(_contexts));
            AddDotActivationSystems();
            // Module execute systems, such as the invisibility and invulnerability command systems
            // registered in RegisterGameModules, are spliced in after DOT sources are created and
            // before damage is dealt.
            _pipeline.EmbedExecuteSystems(_feature);
            AddDealDamageSystems();
            _pipeline.EmbedServiceAbilitySystems(_feature);
            AddDamageTriggerSystems();
            ZoneSystems();
            AddEffectStateSystems();
            AddRegenerationSystem();
            AddServerAbilitySystems();
            DropItemSystems();
            AddServerTrackTimeInDeadStateSystem();
            AddDeadCharactersManagementSystems();
            // Module on-dead systems are spliced in after the built-in dead-character systems.
            _pipeline.EmbedOnDeadSystems(_feature);
            // Finish conditions are checked after this tick's deaths are processed, and statistics
            // are gathered after them.
            AddFinishGameConditions();
            AddGameStatisticsSystem();
            AddDestroyEntitiesSystem();
            _feature.Add(new DropTeamCacheMembersCountSystem(_contexts));
            // Replication is appended after destruction and before cleanup, so the state sent to
            // clients includes this tick's changes before the recycle systems run.
            AddServerToClientReplication();
            AddRecycleSystems();
            _pipeline.EmbedEventsSystems(_feature);
            return _feature;
        }

        /// <summary>
        /// The match-complete system gets an array of completion handlers, and here only quest
        /// statistics are sent.
        /// </summary>
        private void AddMatchCompleteSystems()
        {
            _feature.Add(new ServerMatchCompleteSystem(_contexts, new IServerMatchCompletedSystem[]
            {
                new QuestSendStatisticSystem(_contexts, _gameServerClient, _room, _timeService),
            }));
        }

        private void DropItemSystems()
        {
            _feature.Add(new ServerSpawnDropItemSystem(_contexts, _entityIdentityFactory, _timeService));
            _feature.Add(new ServerSpawnDropItemTurretSystem(_contexts, _entityIdentityFactory, _timeService));
        }

        /// <summary>
        /// Nothing here goes into _feature directly; modules only register into _pipeline. The
        /// init-part systems are spliced in only by AddDefaultSpawnSystem, so modes that skip it
        /// never run them.
        /// </summary>
        private void RegisterGameModules()
        {
            _pipeline.AddInitPartOfSystem(
                new InitClientOnlyBehaveAbilitiesSystem(_contexts, _gameConfig, _entityIdentityFactory)
            );

            _pipeline.AddInitPartOfSystem(
                new ServerDropItemTurretInitAbilitySystem(_contexts, _gameConfig, _entityIdentityFactory)
            );

            _pipeline.AddInitPartOfSystem(
                new ServerDropItemWallShieldInitAbilitySystem(_contexts, _gameConfig, _entityIdentityFactory)
            );

            _pipeline.AddInitPartOfSystem(
                new ServerShieldInitAbilitySystem(_contexts, _gameConfig, _entityIdentityFactory)
            );
            
            WeaponServerGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _pipeline);
            ServerDamageZoneGameModule.Init(_contexts, _pipeline, _networkService, _damageGroupIdManager);
            ServerPassiveShieldGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _timeService, _pipeline);
            ServerPuskarAbilityGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _timeService, _pipeline);
            ServerHankAbilityGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _pipeline);
            ServerLeaperAbilityGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _pipeline);
            ServerTransportModeAbilityGameModule.Init(_contexts, _entityIdentityFactory, _pipeline);
            ServerSelfEnergyShieldGameModule.Init(_gameConfig, _contexts, _entityIdentityFactory, _pipeline);
            ServerCreateHealthRegenerationPassiveAbilityModule.Init(_gameConfig, _contexts, _entityIdentityFactory, _pipeline);
            ServerInvisibilityAbilityGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _pipeline);
            SwarmServerGameModule.Init(_contexts, _gameConfig, _entityIdentityFactory, _timeService, _pipeline);
            HermitDotServerGameModule.Init(_contexts, _gameConfig, _pipeline);
            EnvironmentServerModule.Init(_contexts, _timeService, _entityIdentityFactory, _pipeline);
            AnimationServerModule.Init(_contexts, _pipeline, _timeService);
            UltraShieldServerGameModule.Init(_contexts, _entityIdentityFactory, _pipeline);
            DeathZoneServerModule.Init(_contexts, _pipeline);

            _pipeline.AddExecuteSystem(new ProcessSetInvisibleCommandSystem(_contexts));
            _pipeline.AddExecuteSystem(new ProcessSetInvulnerableCommandSystem(_contexts));
            
            BigTurretBossServerGameModule.Init(_contexts, _actorsManager, _entityIdentityFactory, _aiBrainResolver, _pipeline, _timeService, _networkService);
            ContestZoneServerModule.Init(_contexts, _pipeline, _timeService, _entityIdentityFactory);
            BossGlobalEventServerModule.Init(_contexts, _pipeline, _networkService);
            AgroServerGameModule.Init(_contexts, _timeService, _pipeline);
        }

        /// <summary>
        /// Damage-zone damage is added directly, then the modules' zone service systems are spliced
        /// in right after it.
        /// </summary>
        private void ZoneSystems()
        {
            _feature.Add(new ServerDamageZoneDealDamageSystem(_contexts, _timeService));
            _pipeline.EmbedServiceZoneSystems(_feature);
        }

        private void AddServerAbilitySystems()
        {
            _feature.Add(new ServerShieldAbilitySystem(_contexts));
            _feature.Add(new ServerShieldAbilitySpeedChangeSystem(_contexts));
        }

        private void AddRegenerationSystem()
        {
            _feature.Add(new ServerHealthRegenerationUpdateSegmentsSystem(_contexts));
            _feature.Add(new HealthRegenerationActivateBorderSystem(_contexts));
            _feature.Add(new ServerHealthRegenerationSystem(_contexts, _timeService));
            _feature.Add(new ServerHealthRegenerationTargetSystem(_contexts, _timeService));
        }

        /// <summary>
        /// Adds the conditions in the order modes registered them, and an empty list adds nothing.
        /// </summary>
        private void AddFinishGameConditions()
        {
            foreach (var finishCondition in _finishGameConditions)
            {
                _feature.Add(finishCondition);
            }
        }

        /// <summary>
        /// The cooldown value goes to DropTeamDefaultSystem unchanged.
        /// </summary>
        public void AddDefaultDropTeamSystem(float dropTeamCooldownAfterDeath)
        {
            _feature.Add(new DropTeamDefaultSystem(_contexts, dropTeamCooldownAfterDeath));
        }

        /// <summary>
        /// The cheat bot spawner precedes the regular spawners when cheats are on. Weapon creation
        /// is registered as an events handler rather than added directly. This method is also where
        /// spawn and init-part module groups are spliced into the pipeline, right after these
        /// spawners.
        /// </summary>
        public void AddDefaultSpawnSystem(ISpawnPointResolver spawnPointResolver)
        {
            if (_allowCheats)
            {
                _feature.Add(new ServerCheatSpawnBotCharacterSystem(_contexts, _gameConfig, _actorsManager, 
                    _aiBrainResolver, _entityIdentityFactory));
            }
            _feature.Add(new ServerSpawnCharacterSystem(_contexts, _gameConfig, _entityIdentityFactory, spawnPointResolver));
            _feature.Add(new ServerPreviousCharacterSaveSystem(_contexts));
            _feature.Add(new ServerSpawnBotCharacterSystem(_contexts, _gameConfig, _entityIdentityFactory, spawnPointResolver));
            _pipeline.AddEventsHandler(new ServerWeaponCreateSystem(_contexts, _entityIdentityFactory, _gameConfig));
            _feature.Add(new ServerAssignPlayerHunterBehaviourSystem(_contexts, _gameConfig));
            _pipeline.EmbedSpawnSystems(_feature);
            _pipeline.EmbedInitPartOfSystems(_feature);
        }
        
        /// <summary>
        /// Each builder gives the sync system its own new frame sequence but the same
        /// removed-entity set used for inbound replication.
        /// </summary>
        private void AddServerToClientReplication()
        {
            _feature.Add(new ServerSendDeltaNetSyncSystem(_contexts, ReplicationScheme.Rules, _timeService, 
                _networkService, _roomRemovedEntities, new NetSyncStateFrameSequence()));
        }

        /// <summary>
        /// Network activity tracking runs before the online-status update within the same tick.
        /// </summary>
        private void AddTrackClientActivitySystems()
        {
            _feature.Add(new ServerTrackActorNetworkActivitySystem(_contexts, _timeService));
            _feature.Add(new ServerUpdateOnlineStatusSystem(_contexts, _timeService));
        }

        /// <summary>
        /// Projectile and DOT damage are appended before the modules' deal-damage systems, and
        /// damage triggers follow in AddDamageTriggerSystems.
        /// </summary>
        private void AddDealDamageSystems()
        {
            _feature.Add(new ServerProjectileHitDamageSystem(_contexts, _timeService, 1f));
            _feature.Add(new ServerDotEffectDoDamageSystem(_contexts));
            _pipeline.EmbedDealDamageSystems(_feature);
        }

        private void AddDamageTriggerSystems()
        {
            _feature.Add(new ServerDotEffectOnDamageTriggerSystem(_contexts));
            _pipeline.EmbedOnDamageSystems(_feature);
        }

        /// <summary>
        /// The effect-state systems run after zone damage and before regeneration.
        /// </summary>
        private void AddEffectStateSystems()
        {
            _feature.Add(new ServerDotEffectStateSystem(_contexts));
            _feature.Add(new ServerHermitDotEffectStateSystem(_contexts));
        }

        /// <summary>
        /// The online player list is updated before control transfer, so the transfer step sees
        /// this tick's online players.
        /// </summary>
        private void AddAiSystems()
        {
            _feature.Add(new AiServerUpdateOnlinePlayersSystem(_aiBrainResolver));
            _feature.Add(new AiServerTransferControlToOnlinePlayerSystem(_contexts, _aiBrainResolver));
        }

        /// <summary>
        /// Runs first in the pipeline under the system actor id, so later systems read this tick's
        /// time.
        /// </summary>
        private void AddTimeSystems()
        {
            _feature.Add(new TimeSystem<ServerContext, ServerEntity>(_contexts.server, _timeService, CcgActorId.System));
            _feature.Add(new ServerTickTimeSystem(_contexts, _timeService));
        }

        private void AddGameTimeSystem()
        {
            _feature.Add(new GameTimeSystem(_contexts, _timeService));
        }

        /// <summary>
        /// One generic cooldown system handles both simple and multiple cooldown components on
        /// server entities.
        /// </summary>
        private void AddCooldownSystem()
        {
            _feature.Add(new CooldownSystem<ServerContext, ServerEntity>(_contexts.server, ServerMatcher.SimpleCooldown,
                ServerMatcher.MultipleCooldown, _timeService));
        }

        /// <summary>
        /// Internal deactivation requests run before confirming new activations, and
        /// auto-deactivation runs last.
        /// </summary>
        private void AddActivationSystem()
        {
            _feature.Add(new ServerInternalDeactivationRequestsSystem(_contexts));
            _feature.Add(new ServerConfirmActivationSystem(_contexts, _timeService));
            _feature.Add(new ServerAutoDeactivationAbilitySystem(_contexts, _timeService));
        }

        private void AddPlayerJoinSystem()
        {
            _feature.Add(
                new ServerJoinPlayerSystem(
                    _room,
                    _gameConfig,
                    _contexts,
                    _matchedPlayers,
                    _actorsManager,
                    _teamManager,
                    _aiBrainResolver,
                    allowToJoinUnknownPlayers: true,
                    allowCheats: _allowCheats
                )
            );
        }

        /// <summary>
        /// TimeSpan settings are passed as float seconds; for example, a GameDuration of five
        /// minutes becomes 300f and a WaitPlayersTime of 30 seconds becomes 30f.
        /// </summary>
        private void AddWarmUpSystems()
        {
            // The room waits in WarmUp until enough players join, then starts the battle.
            _feature.Add(new WarmUpStateServerSystem(
                _contexts,
                _timeService,
                (float)_settings.GameDuration.TotalSeconds,
                _settings.MinPlayersInRoom,
                _settings.MaxPlayersInRoom,
                (float)_settings.WaitPlayersTime.TotalSeconds,
                _settings.StartGameAutomatically));
        }

        /// <summary>
        /// Added at the start of Build, before the embedded execute systems.
        /// </summary>
        private void AddDotActivationSystems()
        {
            _feature.Add(new ServerCreateDotEffectSourcesSystem(_contexts, _gameConfig, _entityIdentityFactory));
        }

        /// <summary>
        /// Client meta data and state are applied before
        /// BreakPipelineIfInitialDataNotReceivedSystem, and spawn points are initialized after it.
        /// </summary>
        private void AddReplicationFromClientToServer()
        {
            _feature.Add(new ReflectMetaDataOnServerSystem(_contexts));
            _feature.Add(new ReplicateClientStateOnServerSystem(_contexts, _roomRemovedEntities));
            _feature.Add(new BreakPipelineIfInitialDataNotReceivedSystem(_contexts, _room, _timeService));
            _feature.Add(new SpawnPointInitSystem(_contexts, _entityIdentityFactory));
        }

        private void AddGameStatisticsSystem()
        {
            _feature.Add(new GameStatisticsSystem(_contexts));
            _feature.Add(new HpRegenStatisticsSystem(_contexts));
            _feature.Add(new AbilityActivationStatisticsSystem(_contexts));
            _feature.Add(new AbilityTimeStatisticsSystem(_contexts, _timeService));
        }

        /// <summary>
        /// Module cleanup is spliced in before the generic recycle systems, and zone voting events
        /// are cleaned last.
        /// </summary>
        private void AddRecycleSystems()
        {
            _pipeline.EmbedCleanupSystems(_feature);
            _feature.Add(new RecycleNetworkMessagesSystem(_contexts));
            _feature.Add(new CleanupEventsSystem(_contexts));
            _feature.Add(new ServerCleanupTicksSystem(_contexts));
            _feature.Add(new ServerCleanupJustActivatedFlagSystem(_contexts));
            _feature.Add(new ServerZoneCleanVotingEventsSystem(_contexts));
        }

        /// <summary>
        /// With cheats disabled none of these systems exist in the pipeline, so cheat requests have
        /// no system to act on them.
        /// </summary>
        private void AddCommonCheats()
        {
            if(!_allowCheats) return;
            _feature.Add(new CheatInitSystem(_contexts));
            _feature.Add(new CheatKillSelfSystem(_contexts));
            _feature.Add(new CheatDestroyAllBotsSystem(_contexts));
            _feature.Add(new CheatReduceHealthSystem(_contexts));
            _feature.Add(new CheatEndGameSystem(_contexts));
        }

        private void AddOnGameStartHandler()
        {
            _feature.Add(new ServerClearOnStartGameSystem(_contexts));
        }
        
        private void AddProcessSystems()
        {
            // Three passes over the same process system, using the before, main and after
            // executors in that order, with no performance tracking.
            _feature.Add(new ProcessExecuteSystem<ServerEntity>(_contexts, _timeService, NullPerformanceService.Instance, new ProcessBeforeExecutor<ServerEntity>(), false));
            _feature.Add(new ProcessExecuteSystem<ServerEntity>(_contexts, _timeService, NullPerformanceService.Instance, new ProcessExecutor<ServerEntity>(), false));
            _feature.Add(new ProcessExecuteSystem<ServerEntity>(_contexts, _timeService, NullPerformanceService.Instance, new ProcessAfterExecutor<ServerEntity>(), false));
        }

        private void AddServerTrackTimeInDeadStateSystem()
        {
            _feature.Add(new ServerTrackTimeInDeadStateSystem(_contexts, _timeService));
        }

        /// <summary>
        /// The become-dead system runs before removal, inside the same tick.
        /// </summary>
        private void AddDeadCharactersManagementSystems()
        {
            _feature.Add(new ServerOnCharacterBecomeDeadSystem(_contexts));
            _feature.Add(new ServerRemoveDeadCharactersSystem(_contexts, 10.0f));
        }


        /// <summary>
        /// Module cleanup-on-dead systems are spliced in before ServerDestroySystem.
        /// </summary>
        private void AddDestroyEntitiesSystem()
        {
            _pipeline.EmbedCleanupOnDeadSystems(_feature);
            _feature.Add(new ServerDestroySystem(_contexts, _timeService));
        }
        
        /// <summary>
        /// Appended directly, so its place in the tick depends on when the mode calls it: after the
        /// constructor's systems and before Build's.
        /// </summary>
        public void AddBeaconsSystem()
        {
            _feature.Add(new BeaconsSystem(_contexts, _timeService, _entityIdentityFactory, 1f));
            _feature.Add(new CleanUpDeadInvadersSystem(_contexts));
        }
        
        /// <summary>
        /// Only buffered; the system joins the pipeline when Build runs, with killDelay passed
        /// through.
        /// </summary>
        public void AddBeaconRushFinishGameByKillsSystem(float killDelay)
        {
            _finishGameConditions.Add(new BeaconRushFinishGameByKillsSystem(_contexts, _timeService, killDelay));
        }
        
        public void AddBeaconRushFinishGameByWinPointsSystem()
        {
            _finishGameConditions.Add(new BeaconRushFinishGameByWinPointsSystem(_contexts));
        }
        
        public void AddBeaconRushFinishGameByTimeSystem()
        {
            _finishGameConditions.Add(new BeaconRushFinishGameByTimeoutSystem(_contexts));
        }

        /// <summary>
        /// These modules register into _pipeline rather than _feature, so their systems reach the
        /// tick only through the Embed calls.
        /// </summary>
        public void AddBeaconRushGameModules()
        {
            ResetBeaconsGlobalEventServerModule.Init(_contexts, _pipeline);
            GrantBeaconPointsToTeamGlobalEventServerModule.Init(_contexts, _pipeline);
        }
        
        public void AddFfaFinishByKillsSystem(float killDelay)
        {
            _finishGameConditions.Add(new FfaFinishGameByKillsSystem(_contexts, _timeService, killDelay));
        }
        
        public void AddFfaFinishByTimeSystem()
        {
            _finishGameConditions.Add(new FfaFinishGameByTimeoutSystem(_contexts));
        }
        
        /// <summary>
        /// Appended directly, not buffered like the TDM finish conditions.
        /// </summary>
        public void AddTdmSystems()
        {
            _feature.Add(new TdmUpdateKillStatisticsSystem(_contexts));
        }

        /// <summary>
        /// Buffered until Build, like the other finish conditions.
        /// </summary>
        public void AddTdmFinishByKillsSystem(float killDelay)
        {
            _finishGameConditions.Add(new TdmFinishGameByKillsSystem(_contexts, _timeService, killDelay));
        }

        public void AddTdmFinishByTimeSystem()
        {
            _finishGameConditions.Add(new TdmFinishGameByTimeoutSystem(_contexts));
        }
    }
}
