/*
 * End-of-match screen: set the MatchResult, start the animation, close the screen, and listen to
 * OnClickNext for the next-button click.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    public interface IEndMatchScreenController
    {
        GameEvent<GameEventArgs> OnClickNext { get; }

        void Close();

        void SetResult(MatchResult result);

        void StartAnimation();
    }
}
