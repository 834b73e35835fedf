/*
 * Translates selected game analytics events into Facebook SDK app events and purchases. It acts as
 * one more event storage, and its Flush does nothing because each event is sent at once. AddEvent
 * picks a branch by event name. Generic events go through SendEvent, which logs the name and
 * parameters before calling the SDK. Purchases go through TrackPurchase, which looks up the
 * product's price and currency first.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Analytics
{
    public sealed class AnalyticsFacebookStorage : IAnalyticsEventsStorage
    {
        private static readonly ILog Log = LogManager.CreateLog<AnalyticsFacebookStorage>();

        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            // Names with no matching case fall out of the switch and are dropped without any SDK
            // call.
            switch (analyticsEvent.Name)
            {
                case "core_tutorial_completed":
                    SendEvent("Complete tutorial", new Dictionary<string, object>
                    {
                        ["Success"] = true,
                    });
                    break;
                case "purchase":
                    TrackPurchase(analyticsEvent);
                    break;
                case "account_level_up":
                    SendEvent("Achieve level", new Dictionary<string, object>
                    {
                        ["Level"] = analyticsEvent.Parameters["new_level"],
                    });
                    break;
                case "ret7d":
                    SendEvent("Ret7d", new Dictionary<string, object>());
                    break;
                case "battle10":
                    SendEvent("Battle10", new Dictionary<string, object>());
                    break;
            }
        }

        private static void SendEvent(string eventName, Dictionary<string, object> eventParams)
        {
            var eventLog = string.Join("; ", eventParams.Select(kvp => $"{kvp.Key}: {kvp.Value}"));
            Log.Info($"Sending Facebook event. EvenName: {eventName}; Params: [{eventLog}]");
            // The second argument, the value to sum, is null, so only the name and parameters are
            // reported.
            FB.LogAppEvent(eventName, null, eventParams);
        }

        private static void TrackPurchase(AnalyticsEvent analyticsEvent)
        {
            var productId = (string) analyticsEvent.Parameters["product_id"];
            var (priceValue, currency) = AnalyticsPurchaseHelper.GetPurchasePriceAndCurrency(productId);
            // The helper's price is narrowed to float because this SDK call takes a float amount.
            FB.LogPurchase((float) priceValue, currency, new Dictionary<string, object>
            {
                ["Content ID"] = productId,
            });
        }

        public void Flush()
        {
        }
    }
}
