/*
 * Contract for a GUI tab: it exposes a click GameEvent carrying TabEventArgs and its GUIModelTab,
 * plus setters for id, name, selection, highlight and active state.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components 
{
    public interface ITabController
    {
        GameEvent<TabEventArgs> OnClick { get; }
        GUIModelTab TabModel { get; }
        void SetID(string id);
        void ChangeSelected(bool selected);
        void SetHighlighted(bool isHighlighted);
        void SetIsActive(bool isActive);
        void SetName(string name);
        bool IsActive();
    }
}
