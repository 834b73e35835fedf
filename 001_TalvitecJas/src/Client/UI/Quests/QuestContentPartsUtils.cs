/*
 * Holds the four quest content parts paired with text ids made from the lower-cased enum name; for
 * example, `Daily` maps to "daily".
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Talvitec.Jas.Client.UI.Quests
{
    public static class QuestContentPartsUtils
    {
#region Static Fields

        private static readonly QuestContentParts[] All =
        {
            QuestContentParts.Completed,
            QuestContentParts.Main,
            QuestContentParts.Daily,
            QuestContentParts.Weekly,
        };

        public static readonly Dictionary<QuestContentParts, string> AllWithIds = All.ToDictionary(
            part => part,
            part => part.ToString().ToLower()
        );

#endregion
    }
}
