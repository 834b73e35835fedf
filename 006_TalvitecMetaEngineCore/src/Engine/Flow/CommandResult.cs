/*
 * Immutable record of one command execution: the time it ran, the game config and player versions
 * it ran against, and the event envelopes it produced.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public sealed class CommandResult
    {
        public readonly IReadOnlyCollection<EventEnvelope> Events;
        public readonly DateTime ExecutionDateTime;
        public readonly Version GameConfigVersion;
        public readonly Version PlayerVersion;

        /// <summary>
        /// Arguments are assigned without checks, so null events or versions pass through
        /// unchanged.
        /// </summary>
        public CommandResult(DateTime executionDateTime, Version gameConfigVersion, Version playerVersion,
            IReadOnlyCollection<EventEnvelope> events)
        {
            ExecutionDateTime = executionDateTime;
            GameConfigVersion = gameConfigVersion;
            PlayerVersion = playerVersion;
            Events = events;
        }
    }
}
