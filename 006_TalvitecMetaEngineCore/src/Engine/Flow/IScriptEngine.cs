using System;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// Evaluates script expressions against a context object. Handlers reach it as
    /// Context.ScriptEngine; pools lend and take back the engines.
    /// </summary>
    public interface IScriptEngine : IDisposable
    {
        bool EvalExpressionAsBool(ScriptDescriptor scriptDescriptor, object context);
        int EvalExpressionAsInt(ScriptDescriptor scriptDescriptor, object context);
    }
}
