/*
 * Constant event names and attribute keys for analytics events, grouped into one nested class per
 * event so that each event's name and keys stay together.
 */
namespace Talvitec.Jas.Meta.Model.Analytics
{
    public static class AnalyticsKeys
    {
        public static class ShopOpen
        {
            public const string EventName = "shop_tab_open";

            /// <summary>
            /// The shop name attribute is written under the key "tab".
            /// </summary>
            public const string ShopName = "tab";
            
            public const string SourceName = "source";
        }

        public static class WindowResult
        {
            public const string EventName = "window_result";
            
            public const string WindowId = "window";

            public const string Result = "result";
            
            public const string TimeSpend = "time_spend";
        }
    }
}
