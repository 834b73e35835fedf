// Stands in for the meta server's handler of 009's PlayerAnalyticsRemoveSentEventsCommand: the
// events the client has sent are removed.
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class PlayerAnalyticsRemoveSentEventsCommandHandler : IHandler<PlayerAnalyticsRemoveSentEventsCommand>
    {
        public void Handle(Context context, PlayerAnalyticsRemoveSentEventsCommand command)
        {
            var player = JasSession.Of(context);
            player.Analytics.RemoveSentEvents(command.LastSendEventId);
        }
    }
}
