/*
 * Lists every `QuestsNavigationTab` enum value and uses its enum name as its string id. It
 * provides lookups in both directions: `GetId` maps a tab to its id, and `GetTabById` maps an id
 * back to a tab.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System;

#endregion

namespace Talvitec.Jas.Client.UI.Quests
{
    public static class QuestsNavigationTabHelper
    {
#region Static Fields

        public static readonly QuestsNavigationTab[] All = (QuestsNavigationTab[]) Enum.GetValues(typeof(QuestsNavigationTab));

        public static readonly IReadOnlyDictionary<QuestsNavigationTab, string> TabIdentifiers = All.ToDictionary(
            tab => tab,
            tab => tab.ToString()
        );

#endregion

#region Public Methods

        public static string GetId(this QuestsNavigationTab tab)
        {
            return TabIdentifiers[tab];
        }

        public static QuestsNavigationTab GetTabById(string id)
        {
            // Scans all pairs linearly; `Single` throws if no tab's name equals `id`, which
            // includes ids that differ only in letter case.
            return TabIdentifiers.Single(kvp => kvp.Value == id).Key;
        }

#endregion
    }
}
