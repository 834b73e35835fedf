/*
 * Shared Polly retry policies for async network calls, all taking their wait times from one delay
 * table. The timeout policy retries only on TimeoutException and the other two retry on any
 * exception. The snapshot policy also retries while its result holds no value. Each retry is
 * logged at debug level before the wait.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Newtonsoft.Json.Linq;
using Polly;
using Polly.Retry;

namespace Talvitec.Jas.Client.Meta
{
    public static class ConnectionConsts
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(ConnectionConsts));
        public static readonly AsyncRetryPolicy RetryOnTimeoutPipeline;
        public static readonly AsyncRetryPolicy AlwaysRetryPipeline;
        public static readonly AsyncRetryPolicy<Maybe<PlayerSnapshot>> RetryUntilGetResult;
        public static readonly IReadOnlyList<TimeSpan> RetryDelays;

        static ConnectionConsts()
        {
            // Waits grow from half a second to three seconds, and GetRetryDelay clamps to the last
            // entry, so later attempts keep waiting 3 s.
            RetryDelays = new[]
            {
                TimeSpan.FromSeconds(.5),
                TimeSpan.FromSeconds(.5),
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(1.5),
                TimeSpan.FromSeconds(1.5),
                TimeSpan.FromSeconds(2),
                TimeSpan.FromSeconds(3),
            };

            // Five retries, so at most six executions; any exception other than TimeoutException
            // passes straight through.
            RetryOnTimeoutPipeline = Policy
                .Handle<TimeoutException>()
                .WaitAndRetryAsync(5, GetRetryDelay, (exception, _, __) =>
                {
                    Log.Debug($"Retry operation. Previous result: {exception.GetType()}. {exception}");
                });

            AlwaysRetryPipeline = Policy
                .Handle<Exception>()
                .WaitAndRetryAsync(10, GetRetryDelay, (exception, _, __) =>
                {
                    Log.Debug($"Retry operation. Previous result: {exception.GetType()}. {exception}");
                });

            // An empty Maybe counts as a failure here. After the tenth retry, the last outcome
            // goes back to the caller, whether it is a value or an exception.
            RetryUntilGetResult = Policy
                .Handle<Exception>()
                .OrResult<Maybe<PlayerSnapshot>>(result => !result.HasValue)
                .WaitAndRetryAsync(10, GetRetryDelay, (prevResult, _, __) =>
                {
                    Log.Debug($"Retry operation. Previous result: {prevResult}");
                });
        }

        /// <summary>
        /// Polly numbers retries from 1, so the first wait is RetryDelays[1] = 0.5 s. For attempt
        /// 10, the table has only 9 entries, so the delay is RetryDelays[8] = 3 s.
        /// </summary>
        private static TimeSpan GetRetryDelay(int attempt) =>
            attempt < RetryDelays.Count ?
                RetryDelays[attempt] :
                RetryDelays[RetryDelays.Count - 1];
    }
}
