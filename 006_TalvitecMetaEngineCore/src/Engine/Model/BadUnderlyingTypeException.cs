/*
 * Exception raised when a bundle value of one type can't be converted to a requested type. The
 * two-type constructor builds its message from both type names and keeps both types for callers to
 * inspect.
 */
using System;
using System.Runtime.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class BadUnderlyingTypeException : MetaEngineException {
        public readonly Type TargetType;
        public readonly Type UnderlyingType;

        public BadUnderlyingTypeException() {}

        protected BadUnderlyingTypeException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        public BadUnderlyingTypeException(string message) : base(message) {}

        public BadUnderlyingTypeException(string message, Exception innerException) : base(message, innerException) {}

        /// <summary>
        /// Both arguments must be non-null, because the message reads their Name before the fields
        /// are set; the other constructors leave TargetType and UnderlyingType null.
        /// </summary>
        public BadUnderlyingTypeException(Type underlyingType, Type targetType) :
            this($"Bundle value with type '{underlyingType.Name}' can't be converted to '{targetType.Name}'") {
            UnderlyingType = underlyingType;
            TargetType = targetType;
        }
    }
}
