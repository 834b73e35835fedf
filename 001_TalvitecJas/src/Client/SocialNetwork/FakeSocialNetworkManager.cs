using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.SocialNetwork
{
    public class FakeSocialNetworkManager : ISocialNetworkManager
    {
        /// <summary>
        /// False until Authenticate has been called at least once.
        /// </summary>
        public bool IsReady { get; private set; } 
        public bool IsAuthenticated => true;
        public GameEvent<GameEventSimpleArg<bool>> OnAuthenticated { get; } = new GameEvent<GameEventSimpleArg<bool>>();
        public void Activate()
        {
        }

        public void Authenticate(bool silent)
        {
            IsReady = true;
            // Listeners are notified synchronously, before Authenticate returns.
            OnAuthenticated.Dispatch(this,new GameEventSimpleArg<bool>(true));
        }
    }
}
