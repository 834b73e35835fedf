/*
 * Pairs an offer's description with its grant date, built only from a stored history entry through
 * FromHistory.
 */
namespace Talvitec.Jas.Client.Offers.Models;

using System;

public sealed class PlayerActiveOffer
{
    public readonly PlayerOfferDescription Description;
    public readonly DateTime GrantDate;
    public string Id => Description.id;

    private PlayerActiveOffer(PlayerOfferDescription description, DateTime grantDate)
    {
        Description = description;
        GrantDate = grantDate;
    }

    /// <summary>
    /// The grant date comes from the entry's ticks; the entry's id is not read, so Id always
    /// follows the description.
    /// </summary>
    public static PlayerActiveOffer FromHistory(PlayerOfferDescription description, OfferHistoryEntry historyEntry)
    {
        return new PlayerActiveOffer(description, historyEntry.GrantDate);
    }
}
