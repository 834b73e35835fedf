/*
 * A reason for a currency move that writes its analytics attributes into a bundle.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public interface ICurrencyMoveReason
    {
        void FillAnalyticsEventAttrs(Bundle eventAttr);
    }
}
