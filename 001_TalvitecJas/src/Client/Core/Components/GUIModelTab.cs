/*
 * Holds the view-model state of one tab: an identifier plus selected and highlighted flags, each a
 * NotifierProperty created in ValueChange dispatch mode, and a component container that the tab
 * view fills with child components.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Core.Components {
    public class GUIModelTab : GuiModelShooterBase {
        public NotifierProperty<string> ID { get; }
        public NotifierProperty<bool> IsSelected { get; }
        public NotifierProperty<bool> IsHighlighted { get; }

        public ModelsComponentContainer ComponentContainer { get; } = new();

        public GUIModelTab() {
            ID = new NotifierProperty<string>(TypeDispatchEventMode.ValueChange);
            IsSelected = new NotifierProperty<bool>(TypeDispatchEventMode.ValueChange);
            IsHighlighted = new NotifierProperty<bool>(TypeDispatchEventMode.ValueChange);
        }
    }
}
