/*
 * Script engine wrapper that takes a real engine from a pool on the first evaluation and returns
 * it on Dispose. Later calls reuse the same engine, and after Dispose any evaluation throws
 * InvalidOperationException.
 */
using System;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class LazyScriptEngineAccessor : IScriptEngine, IDisposable
    {
        private readonly IScriptEnginePool _pool;
        private IScriptEngine _engine;
        private bool _disposed;

        public LazyScriptEngineAccessor(IScriptEnginePool pool)
        {
            _pool = pool;
        }

        public bool EvalExpressionAsBool(ScriptDescriptor scriptDescriptor, object context)
        {
            return GetEngine().EvalExpressionAsBool(scriptDescriptor, context);
        }

        public int EvalExpressionAsInt(ScriptDescriptor scriptDescriptor, object context)
        {
            return GetEngine().EvalExpressionAsInt(scriptDescriptor, context);
        }


        public void Dispose()
        {
            // The flag is set first, so disposing before any evaluation still blocks later
            // borrowing, and a second Dispose does nothing.
            _disposed = true;
            if (_engine == null) return;
            _pool.Return(_engine);
            _engine = null;
        }

        private IScriptEngine GetEngine()
        {
            if (_engine != null) return _engine;
            if (_disposed) throw new InvalidOperationException("Script engine is detached from player session");
            _engine = _pool.Get();
            return _engine;
        }
    }
}
