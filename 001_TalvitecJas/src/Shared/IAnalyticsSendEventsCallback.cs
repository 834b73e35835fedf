/*
 * Callback with a single Notify call for sending analytics events.
 */
namespace Talvitec.Jas.Shared
{
    public interface IAnalyticsSendEventsCallback
    {
        void Notify();
    }
}
