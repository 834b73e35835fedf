/*
 * Advances the shared game entity's elapsed time by each frame's delta, but only when it has a
 * game-time component and its state is Battle, so time spent in any other state is not counted.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    public class GameTimeSystem : IExecuteSystem
    {
        private readonly ServerContext _context;
        private readonly ITimeService _time;

        public GameTimeSystem(Contexts contexts, ITimeService time)
        {
            _time = time;
            _context = contexts.server;
        }

        public void Execute()
        {
            var gameEntity = _context.gameEntity;
            if (!gameEntity.hasGameTime)
            {
                return;
            }

            // The battle-state check runs only after the game-time check has passed.
            if (gameEntity.gameState.state != GameStates.Battle)
            {
                return;
            }
            
            var dt = _time.TimeSinceLastFrameSeconds;
            // This grows without a limit; only TimeToEnd on the component is clamped at zero.
            gameEntity.gameTime.timeFromStart.value += dt;
        }
    }
}
