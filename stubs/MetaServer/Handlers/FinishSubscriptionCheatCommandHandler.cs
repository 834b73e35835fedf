// Stands in for the meta server's handler of 009's FinishSubscriptionCheatCommand: the active
// subscription ends now.
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class FinishSubscriptionCheatCommandHandler : IHandler<FinishSubscriptionCheatCommand>
    {
        public void Handle(Context context, FinishSubscriptionCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.Subscriptions.FinishSubscription(context.Now);
        }
    }
}
