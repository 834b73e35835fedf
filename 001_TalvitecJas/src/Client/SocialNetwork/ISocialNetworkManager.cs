/*
 * Social network sign-in with an Activate call and an Authenticate call that can run silently.
 * IsReady, IsAuthenticated and the bool-carrying OnAuthenticated event report its state.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.SocialNetwork
{
    public interface ISocialNetworkManager
    {
        bool IsReady { get; }
        bool IsAuthenticated { get; }
        GameEvent<GameEventSimpleArg<bool>> OnAuthenticated { get; }
        void Activate();
        void Authenticate(bool silent);
    }
}
