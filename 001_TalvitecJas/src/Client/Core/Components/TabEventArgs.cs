/*
 * Event arguments carrying the GUIModelTab that an event refers to; the model can also be replaced
 * after construction.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components {
    public class TabEventArgs : GameEventArgs {
        public TabEventArgs(GUIModelTab model) {
            Model = model;
        }

        public GUIModelTab Model { get; set; }
    }

}
