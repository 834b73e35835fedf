/*
 * Drives AnalyticsClient over an in-memory storage, with a clock fixed at one instant and a sender
 * that records every batch it is given or throws on demand. The tests check four things. Completed
 * events wait until Flush, then reach the sender in creation order, carrying the global properties
 * merged with their own. Events stay queued after a failed send and go out exactly once on a later
 * Flush. A completed event builder refuses both further Set calls and a second Complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Analytics.Client.Memory;
using Xunit;

namespace TalvitecAnalyticsClient.Tests
{
    public class AnalyticsClientTests
    {
        private sealed class RecordingSender : IAnalyticsEventsSender
        {
            /// <summary>
            /// Holds every event of every successful Send in the order given. A failing Send adds
            /// nothing, so an event retried after a failure can appear here only once.
            /// </summary>
            public readonly List<AnalyticsEvent> Received = new List<AnalyticsEvent>();
            /// <summary>
            /// While true, Send throws before recording anything, standing in for a failed network
            /// call; a test clears it to let the next Flush succeed.
            /// </summary>
            public bool Fail;

            public void Send(IReadOnlyCollection<AnalyticsEvent> events)
            {
                if (Fail) throw new InvalidOperationException("network down");
                Received.AddRange(events);
            }
        }

        private sealed class FixedTime : IAnalyticsTimeFactory
        {
            public static readonly DateTime Now = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            /// <summary>
            /// A constant clock lets a test compare CreatedAt with an exact value.
            /// </summary>
            public DateTime UtcNow() => Now;
        }

        private static (AnalyticsClient, RecordingSender) CreateClient()
        {
            var sender = new RecordingSender();
            // Each call builds a fresh sender and storage, so no test sees another test's events.
            return (new AnalyticsClient(new AnalyticsInMemoryEventsStorage(sender), new FixedTime()), sender);
        }

        [Fact]
        public void CompletedEventsReachTheSenderInOrderWithGlobalAndOwnProperties()
        {
            var (client, sender) = CreateClient();
            client.SetGlobalProperty("build", 42);
            client.SetGlobalProperty("platform", "android");

            client.CreateEvent("app_start").Set("cold", true).Complete();
            client.CreateEvent("battle_end").Set("score", 12.5).Set("platform", "ios").Complete();
            // Complete by itself sends nothing; events wait in storage until Flush.
            Assert.Empty(sender.Received);

            client.Flush();

            Assert.Equal(new[] {"app_start", "battle_end"}, sender.Received.Select(e => e.Name));
            var first = sender.Received[0];
            Assert.Equal(FixedTime.Now, first.CreatedAt);
            Assert.Equal(42, first.Parameters["build"]);
            Assert.Equal("android", first.Parameters["platform"]);
            Assert.Equal(true, first.Parameters["cold"]);
            var second = sender.Received[1];
            Assert.Equal(12.5, second.Parameters["score"]);
            // An event's own property overrides the global of the same name.
            Assert.Equal("ios", second.Parameters["platform"]);
        }

        [Fact]
        public void EventsStayQueuedWhenTheSenderFails()
        {
            var (client, sender) = CreateClient();
            client.CreateEvent("purchase").Complete();

            sender.Fail = true;
            // The failed Flush lets the sender's exception reach the caller, and the event must
            // stay queued for the retry below.
            Assert.Throws<InvalidOperationException>(() => client.Flush());

            sender.Fail = false;
            client.Flush();
            // A second Flush with nothing queued must send nothing more, or Assert.Single below
            // fails because the event arrived twice.
            client.Flush();

            Assert.Equal("purchase", Assert.Single(sender.Received).Name);
        }

        [Fact]
        public void CompletedEventCannotBeChangedOrCompletedAgain()
        {
            var (client, _) = CreateClient();
            var builder = client.CreateEvent("level_up");
            builder.Complete();

            // After Complete, the builder rejects both Set and another Complete with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => builder.Set("level", 2));
            Assert.Throws<InvalidOperationException>(() => builder.Complete());
        }
    }
}
