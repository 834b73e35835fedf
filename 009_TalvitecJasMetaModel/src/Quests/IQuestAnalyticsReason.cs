/*
 * A quest-related reason that writes its analytics attributes into a supplied bundle.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests
{
    public interface IQuestAnalyticsReason
    {
        void FillAnalyticsEventAttrs(Bundle eventAttr);
    }
}
