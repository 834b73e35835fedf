/*
 * Holds back the rest of a pipeline by setting Break on each frame that the server context's game
 * has not yet reported both initial data and metadata as received. Waiting time accumulates from
 * the time service, and once it reaches 120 seconds the room's GameFinished is called instead.
 * After both flags have been seen once, the system stops checking for good.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class BreakPipelineIfInitialDataNotReceivedSystem : IBreakSystem
    {
        private const float MaxWaitingTimeSeconds = 120.0f;

        private readonly Contexts _contexts;
        private readonly Room _room;
        private readonly ITimeService _timeService;

        private bool _finished;
        private float _waitingTimeSeconds;

        public BreakPipelineIfInitialDataNotReceivedSystem(Contexts contexts, Room room, ITimeService timeService)
        {
            _contexts = contexts;
            _room = room;
            _timeService = timeService;
        }

        public bool Break { get; set; }

        public void Execute()
        {
            if (_finished)
            {
                return;
            }

            // The timeout is tested before the flags, so 7500 frames of 0.016 s end the game even
            // if the data arrives on that last frame.
            _waitingTimeSeconds += _timeService.TimeSinceLastFrameSeconds;
            if (_waitingTimeSeconds >= MaxWaitingTimeSeconds)
            {
                _room.GameFinished();
                return;
            }

            var game = _contexts.server.game;
            if (!game.initialDataReceived || !game.metaDataReceived)
            {
                Break = true;
                return;
            }

            _finished = true;
        }
    }
}
