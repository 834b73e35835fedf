/*
 * Exposes the selected faction as an observable property seeded from player settings and writes
 * each new value back to those settings, so hangar views can bind to CurrentFaction while the
 * stored choice stays in step; Dispose stops the write-back.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class FactionViewService : IDisposable
    {
        private readonly IManagerPlayerSettings _playerSettings;

        public readonly NotifierProperty<Faction> CurrentFaction;

        public FactionViewService(IManagerPlayerSettings playerSettings)
        {
            _playerSettings = playerSettings;

            CurrentFaction = new NotifierProperty<Faction>(_playerSettings.SelectedFaction);

            CurrentFaction.OnValueChanged.AddSubscription(OnFactionChanged);
        }

        private void OnFactionChanged(object sender, GenericEventArg<Faction> args)
        {
            // Reads the property rather than the event args, so the setting receives the
            // property's current value.
            _playerSettings.SelectedFaction = CurrentFaction.Value;
        }

        public void Dispose()
        {
            CurrentFaction.OnValueChanged.RemoveSubscription(OnFactionChanged);
        }
    }
}
