// Stands in for the meta server's handler of 006's InitializePlayerCommand, which a new player's
// first GetPlayer runs: building the 009 JasPlayer in this writable context creates the items its
// modules keep (the upgrade-tokens shop, ...), so that the client can read the player read-only.
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class InitializePlayerCommandHandler : IHandler<InitializePlayerCommand>
    {
        public void Handle(Context context, InitializePlayerCommand command)
        {
            JasSession.Of(context);
        }
    }
}
