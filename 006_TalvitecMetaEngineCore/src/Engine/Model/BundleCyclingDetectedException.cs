/*
 * Exception raised when a bundle already bound to an events context is bound again. The two-string
 * constructor puts both context ids into the message and keeps them as ActualPath and NewPath; the
 * other constructors leave both fields null.
 */
using System;
using System.Runtime.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class BundleCyclingDetectedException : MetaEngineException {
        public readonly string ActualPath;
        public readonly string NewPath;

        public BundleCyclingDetectedException() {}

        protected BundleCyclingDetectedException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        public BundleCyclingDetectedException(string message) : base(message) {}

        public BundleCyclingDetectedException(string message, Exception innerException) : base(message, innerException) {}

        public BundleCyclingDetectedException(string actualPath, string newPath) :
            this($"Bundle already bound to context (actual={actualPath}, new={newPath})") {
            ActualPath = actualPath;
            NewPath = newPath;
        }
    }
}
