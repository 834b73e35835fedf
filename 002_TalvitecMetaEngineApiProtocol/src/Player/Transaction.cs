/*
 * Holds a timestamp, two int version numbers and an array of event envelopes, keyed 0 to 3, so
 * MessagePack writes them as a four-element array.
 */
using System;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    [MessagePackObject]
    public sealed class Transaction
    {
        [Key(0)] public DateTime Timestamp { get; set; }
        [Key(1)] public int GameConfigVersion { get; set; }
        [Key(2)] public int PlayerVersion { get; set; }
        [Key(3)] public Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[] Events { get; set; }
        
        public Transaction()
        {
        }

        /// <summary>
        /// Stores the events array by reference, so later changes to the caller's array show up
        /// here.
        /// </summary>
        public Transaction(DateTime timestamp, int gameConfigVersion, int playerVersion, Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[] events)
        {
            Timestamp = timestamp;
            GameConfigVersion = gameConfigVersion;
            PlayerVersion = playerVersion;
            Events = events;
        }
    }
}
