/*
 * Defines the exceptions raised by the auth code: one carries the players matched by the same auth
 * factors, and the other is a general auth error that can take a message, an inner exception or
 * serialization data.
 */
using System;
using System.Runtime.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public class AuthAmbiguousPlayersException : MetaEngineException
    {
        public readonly AuthorisedPlayers AmbiguousPlayers;

        public AuthAmbiguousPlayersException(AuthorisedPlayers ambiguousPlayers) : base(ErrorCode.ErrorCodeAuthAmbiguousPlayer, "Ambiguous players were found.")
        {
            AmbiguousPlayers = ambiguousPlayers;
        }
    }

    public class AuthException : MetaEngineException
    {
        public AuthException()
        {
        }

        protected AuthException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only this constructor tags the error with ErrorCodeAuthException; the other constructors
        /// leave the error code to the base class.
        /// </summary>
        public AuthException(string message) : base(ErrorCode.ErrorCodeAuthException, message)
        {
        }

        public AuthException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
