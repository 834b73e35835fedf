/*
 * Persisted offer state: a subscription-bought flag plus grant records keyed by offer id.
 */
namespace Talvitec.Jas.Client.Offers.Models;

using System;
using System.Collections.Generic;

[Serializable]
public sealed class OffersHistory
{
    public bool wasSubscriptionBought;
    public Dictionary<string, OfferHistoryEntry> entries = new();
}
