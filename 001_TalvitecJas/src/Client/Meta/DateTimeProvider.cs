/*
 * Estimates server time on the client by fetching it once and then advancing it by Unity's real
 * elapsed time, so later reads need no network call.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Client;
using UnityEngine;

namespace Talvitec.Jas.Client.Meta
{
    public sealed class DateTimeProvider : IDateTimeProvider
    {
        private static readonly ILog Log = LogManager.CreateLog<DateTimeProvider>();

        private readonly GatewayClient                  _client;
        private          DateTime                       _serverDateTimeOnStart;
        private float                                  _receivedDateAt;

        public DateTimeProvider(GatewayClient client) => _client = client;

        public IEnumerator Initialize()
        {
            var getTime = _client.Player.GetSystemDateTime();
            yield return getTime.WaitWithCoroutine();
            _serverDateTimeOnStart = getTime.Result;
            // Taken right after the response arrives, and Now adds the seconds elapsed since then.
            // For example, server time 12:00:00 received at 5.0 s reads as 12:01:00.5 at 65.5 s,
            // so Initialize must finish before Now is used.
            _receivedDateAt = Time.realtimeSinceStartup;
            
            Log.Debug($"Initialize server time: {getTime.Result}");
        }

        public DateTime Now => _serverDateTimeOnStart.AddSeconds(Time.realtimeSinceStartup - _receivedDateAt);
    }
}
