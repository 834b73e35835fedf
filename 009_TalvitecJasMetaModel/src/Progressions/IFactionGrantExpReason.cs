/*
 * A reason for a faction experience grant that writes its analytics attributes into a given
 * bundle.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public interface IFactionGrantExpReason
    {
        void FillAnalyticsEventAttrs(Bundle eventAttr);
    }
}
