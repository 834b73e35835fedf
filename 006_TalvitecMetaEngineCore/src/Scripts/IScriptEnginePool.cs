using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Scripts
{
    /// <summary>
    /// Lends script engines: Get takes one, Return gives it back.
    /// </summary>
    public interface IScriptEnginePool : IDisposable
    {
        IScriptEngine Get();
        void Return(IScriptEngine scriptEngine);
    }
}
