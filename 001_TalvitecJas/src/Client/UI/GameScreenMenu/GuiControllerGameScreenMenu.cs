/*
 * Pushes network status into the menu's view model. CustomInit registers an int, a bool and a text
 * component under "connectionQuality", "hasConnection" and "ping", and the three public setters
 * write into them. CustomInit must run before any setter, because the component fields stay null
 * until then. SetPing skips a value equal to the last one written, and ChangeConnection clears
 * that memory when the connection drops.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.Logging;
using Zenject;

namespace Talvitec.Jas.Client.UI.GameScreenMenu
{
    [PublicAPI]
    public class GuiControllerGameScreenMenu : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentInt  _connectionQuality;
        private ModelComponentBool _hasConnection;
        private ModelComponentText _ping;

        /// <summary>
        /// Last ping written to the label. It starts at 0, so a first SetPing(0) returns early and
        /// leaves the label untouched.
        /// </summary>
        private int _lastPingValue;

        protected override void CustomInit()
        {
            base.CustomInit();

            _connectionQuality = ViewModel.RegistryComponent("connectionQuality", new ModelComponentInt());
            _hasConnection = ViewModel.RegistryComponent("hasConnection", new ModelComponentBool());
            _ping = ViewModel.RegistryComponent("ping", new ModelComponentText());
        }

        public void SetConnectionQuality(int quality)
        {
            _connectionQuality.Value.Set(quality);
        }

        public void ChangeConnection(bool hasConnection)
        {
            _hasConnection.Value.Set(hasConnection);

            if (!hasConnection)
            {
                // -1 makes the next SetPing always redraw. For example, after a reconnect that
                // reports the same 40 ms as before the drop, the label is still rewritten.
                _lastPingValue = -1;
            }
        }

        public void SetPing(int newPingValue)
        {
            if (newPingValue == _lastPingValue)
            {
                return;
            }

            // For example, 120 becomes "120 ms".
            _ping.Text.Set($"{newPingValue} ms");
            _lastPingValue = newPingValue;
        }
    }
}
