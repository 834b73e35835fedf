/*
 * Immutable purchase limit of Count purchases per TimeFrame, with a shared 24-hour default time
 * frame.
 */
using System;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox;

public class DailyLimitDescription
{
    public static readonly TimeSpan DefaultTimeFrame = TimeSpan.FromHours(24d);

    public readonly int Count;
    public readonly TimeSpan TimeFrame;

    public DailyLimitDescription(int count, TimeSpan timeFrame)
    {
        Count = count;
        TimeFrame = timeFrame;
    }
}
