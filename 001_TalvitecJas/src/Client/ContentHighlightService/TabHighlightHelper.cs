/*
 * Decides whether a lobby tab is highlighted: the highlighted tab itself is, and MainScreen also
 * is whenever Quests is the target.
 */
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.ContentHighlightService
{
    public static class TabHighlightHelper
    {
        /// <summary>
        /// Example: when highlightedTab holds Quests, both Quests and MainScreen return true and
        /// every other tab returns false.
        /// </summary>
        public static bool IsHighlighted(LobbyMenuTab tab, Maybe<LobbyMenuTab> highlightedTab) =>
            (highlightedTab.Is(LobbyMenuTab.Quests) && tab == LobbyMenuTab.MainScreen) ||
            highlightedTab.Is(tab);
    }
}
