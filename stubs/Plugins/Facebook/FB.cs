// Stand-in for Facebook.Unity.FB: starts at once and records app activations, app events and purchases.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        private static readonly List<(string Name, float? ValueToSum, Dictionary<string, object> Parameters)> LoggedEvents = new();
        private static readonly List<(float Amount, string Currency, Dictionary<string, object> Parameters)> LoggedPurchases = new();

        public static bool IsInitialized { get; private set; }

        public static int ActivationsCount { get; private set; }

        public static IReadOnlyList<(string Name, float? ValueToSum, Dictionary<string, object> Parameters)> AppEvents => LoggedEvents;

        public static IReadOnlyList<(float Amount, string Currency, Dictionary<string, object> Parameters)> Purchases => LoggedPurchases;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            // The callback runs at once, inside this call; the Facebook SDK initializes
            // asynchronously and calls it later.
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            ActivationsCount++;
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add((logEvent, valueToSum, parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            LoggedPurchases.Add((logPurchase, currency, parameters));
        }
    }
}
