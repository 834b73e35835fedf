/*
 * Records when one offer was granted, stored as serializable ticks.
 */
namespace Talvitec.Jas.Client.Offers.Models;

using System;

[Serializable]
public sealed class OfferHistoryEntry
{
    public string id;
    public long grantDateTicks;

    public DateTime GrantDate => new(grantDateTicks);
}
