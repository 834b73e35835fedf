/*
 * Holds the currency shop's two pack lists, soft entries and hard entries, as read-only
 * collections that are set once in the constructor.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;

public class CurrencyShopDescription
{
    /// <summary>
    /// Shared instance with no packs in either list. The loader returns it when the config has no
    /// shop blueprint.
    /// </summary>
    public static readonly CurrencyShopDescription Empty =
        new CurrencyShopDescription(Array.Empty<CurrencyShopSoftPackEntry>(),
            Array.Empty<CurrencyShopHardPackEntry>());

    public IReadOnlyCollection<CurrencyShopSoftPackEntry> SoftEntries { get; }
    public IReadOnlyCollection<CurrencyShopHardPackEntry> HardEntries { get; }

    /// <summary>
    /// Both collections are stored by reference, not copied.
    /// </summary>
    public CurrencyShopDescription(IReadOnlyCollection<CurrencyShopSoftPackEntry> softEntries,
        IReadOnlyCollection<CurrencyShopHardPackEntry> hardEntries)
    {
        SoftEntries = softEntries;
        HardEntries = hardEntries;
    }
}
