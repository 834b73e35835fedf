/*
 * Holds completed events until Flush passes them on.
 */
namespace Talvitec.Analytics.Client
{
    public interface IAnalyticsEventsStorage
    {
        void AddEvent(AnalyticsEvent analyticsEvent);
        
        void Flush();
    }
}
