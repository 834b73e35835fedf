using System;
using System.Runtime.Serialization;

namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Base of the meta engine's errors. ErrorCode is what an error reply carries to the client;
    /// without one it is NoError.
    /// </summary>
    [Serializable]
    public class MetaEngineException : Exception
    {
        public ErrorCode ErrorCode { get; }

        public MetaEngineException()
        {
        }

        public MetaEngineException(string message) : base(message)
        {
        }

        public MetaEngineException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public MetaEngineException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MetaEngineException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
