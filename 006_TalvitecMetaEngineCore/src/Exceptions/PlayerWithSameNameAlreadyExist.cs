/*
 * Exception for a player name that is not unique. The parameterless and message constructors
 * attach ErrorCode.PLAYER_WITH_SAME_NAME_ALREADY_EXIST, while the inner-exception constructor
 * passes only the message and cause to the base.
 */
using System;
using System.Runtime.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Exceptions
{
    public class PlayerWithSameNameAlreadyExist : MetaEngineException
    {
        // -------------------------------------------------
        // --- Constructors
        // -------------------------------------------------
        public PlayerWithSameNameAlreadyExist() : this("Not unique player name") {}
        /// <summary>
        /// Deserialization constructor used to restore the exception from SerializationInfo.
        /// </summary>
        protected PlayerWithSameNameAlreadyExist(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public PlayerWithSameNameAlreadyExist(string message) : base(ErrorCode.PLAYER_WITH_SAME_NAME_ALREADY_EXIST, message) {}
        public PlayerWithSameNameAlreadyExist(string message, Exception innerException) : base(message, innerException) { }
    }
}
