/*
 * Supplies script engines whose two evaluation methods always throw InvalidOperationException;
 * each Create returns a new one.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Scripts
{
    public class UnConfiguredScriptEngineFactory : IScriptEngineFactory
    {
        public IScriptEngine Create()
        {
            return new UnConfiguredScriptEngine();
        }
        
        private class UnConfiguredScriptEngine : IScriptEngine
        {
            public bool EvalExpressionAsBool(ScriptDescriptor scriptDescriptor, object context)
            {
                throw new InvalidOperationException("Script engine isn't configured");
            }

            public int EvalExpressionAsInt(ScriptDescriptor scriptDescriptor, object context)
            {
                throw new InvalidOperationException("Script engine isn't configured");
            }

            /// <summary>
            /// Holds nothing to release, so engines can be created and dropped freely.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
