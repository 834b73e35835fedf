/*
 * Currency move reason that adds no analytics attributes.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class NullCurrencyMoveReason : ICurrencyMoveReason
    {
        public void FillAnalyticsEventAttrs(Bundle eventAttr) { }
    }
}
