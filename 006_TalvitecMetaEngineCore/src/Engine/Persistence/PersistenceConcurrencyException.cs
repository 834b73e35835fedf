/*
 * Exception for a clash between a stored player and the player version being saved; it adds only
 * constructors, all of which pass through to MetaEngineException, and the parameterless one
 * supplies a fixed message.
 */
using System;
using System.Runtime.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    public sealed class PersistenceConcurrencyException : MetaEngineException
    {
        public PersistenceConcurrencyException()
            : this("Player with specified version was stored early.")
        {
        }

        public PersistenceConcurrencyException(string message)
            : base(message)
        {
        }

        public PersistenceConcurrencyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that hands the stored info and context straight to the base.
        /// </summary>
        public PersistenceConcurrencyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
