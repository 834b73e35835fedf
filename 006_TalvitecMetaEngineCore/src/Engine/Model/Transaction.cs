/*
 * One batch of event envelopes, stored with its id, name, creation time, and the game config and
 * player versions. PersistedPlayer reads its versions from the last transaction. All fields are
 * stored as given.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Transaction
    {
        public readonly DateTime CreatedAt;

        public readonly IReadOnlyCollection<EventEnvelope> Events;

        public readonly Version GameConfigVersion;

        public readonly TransactionId Id;

        public readonly string Name;

        public readonly Version PlayerVersion;

        public Transaction(TransactionId id, string name, DateTime createdAt, Version gameConfigVersion,
            Version playerVersion, IReadOnlyCollection<EventEnvelope> events)
        {
            Id = id;
            Name = name;
            CreatedAt = createdAt;
            GameConfigVersion = gameConfigVersion;
            PlayerVersion = playerVersion;
            Events = events;
        }
    }
}
