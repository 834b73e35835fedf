/*
 * Squad widget service for the lobby main screen, tied to Zenject's IInitializable and System's
 * IDisposable. ConstructSquadGuiWidgets takes a process aggregator, a subscribe aggregator and the
 * main screen controller. SquadGuiWidgets and UpdateWidgets are separate parameterless calls.
 */
using System;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface IViewClientSquadService : IInitializable, IDisposable
    {
        void ConstructSquadGuiWidgets(IProcessAggregator processAggregator, SubscribeAggregator subscribeAggregator,
            GuiControllerMainScreen mainScreen);

        void SquadGuiWidgets();
        void UpdateWidgets();
    }
}
