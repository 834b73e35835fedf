/*
 * Sends retention analytics events when a player's calendar-day age since registration is exactly
 * 1, 3, 7, 14 or 30. The last reported day is stored in the player's common data, so repeated
 * calls on the same day send nothing more. Players without a creation date are skipped.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Analytics {
    public static class MarketingRetentionHandler {
        static readonly BundleKey TrackedRetentionDayKey = (BundleKey)"ret_tracked_day";

        public static void TrackSignificantRetentionDate(Context context, JasPlayer player) {
            if (!player.CreatedAt.TryGet(out var createdAt)) {
                return;
            }

            var playerRegDate = createdAt.Date;
            // Subtracting dates rather than timestamps counts calendar days: registered at 23:50
            // and checked at 00:10 the next day gives 1.
            var daysFromRegDate = (context.Now.Date - playerRegDate).Days;

            if (!IsSignificantDay(daysFromRegDate)) {
                return;
            }

            var item = player.GetOrCreateCommonData();
            // With no stored value this reads as 0, which is never a significant day, so the first
            // milestone reached is always sent.
            var lastTrackedRetDay = item.Find(TrackedRetentionDayKey)
                .Map(value => value.AsInt())
                .GetOrElse(0);

            if (daysFromRegDate == lastTrackedRetDay) {
                return;
            }

            SendRetentionToAnalytics(player, daysFromRegDate);
            // Written after sending, so the same day is not reported again on later calls.
            item[TrackedRetentionDayKey] = daysFromRegDate;
        }

        static void SendRetentionToAnalytics(JasPlayer player, int daysFromRegDate) {
            var day = new Bundle {
                [(BundleKey)"day"] = daysFromRegDate
            };
            player.Analytics.Track(MarketingEvents.Retention, day);

            // For day 7 this builds "ret7d"; the plain "ret" event above carries the day number as
            // an attribute instead.
            var retEvent = $"{MarketingEvents.Retention}{daysFromRegDate}d";
            player.Analytics.Track(retEvent, new Bundle());
        }

        static bool IsSignificantDay(int daysFromRegDate) {
            return daysFromRegDate == 1
                   || daysFromRegDate == 3
                   || daysFromRegDate == 7
                   || daysFromRegDate == 14
                   || daysFromRegDate == 30;
        }
    }
}
