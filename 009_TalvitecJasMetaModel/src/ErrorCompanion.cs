/*
 * Extension that finds the meta engine exception behind a thrown exception. It unwraps
 * TargetInvocationException recursively, delegates the search to the engine's companion, and
 * throws InvalidOperationException when nothing is found.
 */
using System;
using System.Reflection;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model {
    public static class ErrorCompanion {
        public static MetaEngineException GetMetaException(this Exception exception) {
            if (exception is TargetInvocationException tie) {
                return GetMetaException(tie.InnerException);
            }
            if (Talvitec.Meta.Engine.Commons.ErrorCompanion.FindMetaException(exception, out var meta)) {
                return meta;
            }
            throw new InvalidOperationException("Meta engine exception not found.");
        }
    }
}
