/*
 * Do-nothing implementation of IViewClientSquadService: every member returns without acting.
 * Callers can therefore invoke the squad widget methods without checking which implementation was
 * bound.
 */
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Meta.Engine.Core.Engine.Model;
using JetBrains.Annotations;
using Talvitec.Jas.Client.UI.LobbyMainScreen;

namespace Talvitec.Jas.Client.SceneManagement
{
    [UsedImplicitly]
    public sealed class ViewClientDisabledSquadService : IViewClientSquadService
    {
        public void Initialize()
        {
        }

        public void Dispose()
        {
        }

        public void ConstructSquadGuiWidgets(IProcessAggregator processAggregator,
            SubscribeAggregator subscribeAggregator,
            GuiControllerMainScreen mainScreen)
        {
        }

        public void SquadGuiWidgets()
        {
        }

        public void UpdateWidgets()
        {
        }
    }
}
