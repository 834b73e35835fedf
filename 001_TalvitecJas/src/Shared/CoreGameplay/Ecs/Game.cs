/*
 * Drives one client game. The constructor seeds the client context with game, time, local-player
 * and replication singletons, builds the execution pipeline from the factory, and creates a camera
 * entity for the local actor. Init initializes the pipeline and unpauses. Each Execute then
 * advances a frame counter and a scaled game clock, publishes them to the time service and the
 * context, runs one pipeline frame and records timing statistics. Destroy tears the pipeline down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public class Game
    {
        public readonly GameId GameId;

        private readonly ITimeService _time;
        private readonly IStatisticsService _statisticsService;
        private readonly ClientContext _clientContext;
        private readonly Stopwatch _sw;

        private ClientExecutionPipeline _executionPipeline;
        private uint _frame;
        private float _currentTimeSeconds;
        private bool _paused;

        public Game(
            GameId gameId,
            GameMode gameMode,
            string gameMap,
            CcgActorId actorId,
            Func<Contexts, ClientExecutionPipeline> executionPipelineFactory,
            ITimeService time,
            IStatisticsService statisticsService,
            Contexts contexts)
        {
            _time = time;
            _sw = Stopwatch.StartNew();
            _statisticsService = statisticsService;
            GameId = gameId;

            var clientContext = contexts.client;
            // The singletons are set before the pipeline factory is called, so they already exist
            // when it builds the systems.
            clientContext.SetGame(gameId, gameMode.Code, gameMap, false, false);
            clientContext.SetSystemTime(0u, 0f, 0f);
            clientContext.SetLocalPlayer(actorId);
            clientContext.SetReplicationManager(1u);
            _clientContext = clientContext;

            contexts.meta.SetReplicationManager(1u);

            _executionPipeline = executionPipelineFactory.Invoke(contexts);

            var camera = contexts.client.CreateEntity();
            camera.AddActor(actorId);
            camera.AddZoneBeholder(new Dictionary<ZoneInstanceId, int>(), new HashSet<DamageZoneBeholderUnit>());
        }

        public void Init()
        {
            _executionPipeline.Initialize();
            Play();
        }

        public void Play()
        {
            _paused = false;
        }

        public void Pause()
        {
            _paused = true;
        }

        /// <summary>
        /// While paused nothing advances, so the frame count and game clock stay put rather than
        /// jump on resume. Execute does not check that Init ran.
        /// </summary>
        public void Execute()
        {
            if (_paused)
            {
                return;
            }
            
            _sw.Restart();

            var delta = UnityEngine.Time.deltaTime;
            // Scaled game time: with deltaTime 0.02 and TimeScale.Value 0.5, delta is 0.01 and the
            // clock moves 0.01 seconds.
            delta *= TimeScale.Value;
            // Frames count from 1, because the constructor sets the context's system time to frame
            // 0.
            ++_frame;
            _currentTimeSeconds += delta;
            _statisticsService.AddIdle(delta);
            _time.Update(_frame, delta, _currentTimeSeconds);
            _clientContext.ReplaceSystemTime(_frame, _currentTimeSeconds, delta);

            _executionPipeline.Execute();

            // Idle receives the scaled delta in seconds, while active receives milliseconds
            // measured from the restart at the top of this frame.
            _statisticsService.AddActive((float)_sw.Elapsed.TotalMilliseconds);
        }

        public void MatchComplete(EndGameResult endGameResult)
        {
            _executionPipeline.MatchComplete(endGameResult);
        }

        /// <summary>
        /// Clearing the reference makes a second call do nothing.
        /// </summary>
        public void Destroy()
        {
            if (_executionPipeline != null)
            {
                _executionPipeline.TearDown();
                _executionPipeline = null;
            }
        }
    }
}
