using Talvitec.Meta.Engine.Core.Commons;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Analytics
{
    /// <summary>
    /// Represent the analytics for the meta-game. Only logic analytics is provided here.
    /// </summary>
    public interface IMetaAnalytics
    {
        /// <summary>
        /// lastSentEventId is a Maybe, so a caller that has sent nothing yet passes no value.
        /// </summary>
        IReadOnlyCollection<PlayerAnalyticsEvent> GetNotSentEvents(Maybe<int> lastSentEventId);

        void Track(string eventName, Bundle eventAttrs);

        /// <summary>
        /// Pass the id of the last event actually delivered, as given to GetNotSentEvents.
        /// </summary>
        void RemoveSentEvents(int lastSentEventId);
    }
}
