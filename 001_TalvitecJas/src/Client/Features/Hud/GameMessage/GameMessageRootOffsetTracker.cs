/*
 * Each call picks the message screen's root offset. It uses ContestZone while the server's contest
 * zone is Activating, Contest or Ending, and Default otherwise, including when no zone state
 * exists. The state is pushed to the screen every time, changed or not.
 */
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessageRootOffsetTracker : IGameMessageEventTracker
    {
        private readonly Contexts _contexts;

        public GameMessageRootOffsetTracker(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            // Default covers every case not matched below.
            ModelComponentMessageScreenRootOffset.OffsetState offsetState = ModelComponentMessageScreenRootOffset.OffsetState.Default;
            
            if (_contexts.server.hasContestZoneState)
            {
                var contestState = _contexts.server.contestZoneState.State;
                if (contestState is ContestZoneStateComponent.ZoneState.Activating or ContestZoneStateComponent.ZoneState.Contest or ContestZoneStateComponent.ZoneState.Ending)
                {
                    offsetState = ModelComponentMessageScreenRootOffset.OffsetState.ContestZone;
                }
            }
            
            messagesScreen.SetRootOffsetState(offsetState);
        }
    }
}
