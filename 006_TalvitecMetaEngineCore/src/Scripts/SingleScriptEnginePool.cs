/*
 * Creates a single script engine on first demand and keeps it between uses. Get takes the stored
 * engine if there is one. Otherwise only the first caller may create an engine through the
 * factory, and Return puts it back into the empty slot.
 */
using System;
using System.Threading;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Scripts
{
    public class SingleScriptEnginePool : IScriptEnginePool
    {
        private readonly IScriptEngineFactory _factory;

        private IScriptEngine? _scriptEngine;

        /// <summary>
        /// Set to 1 when creation is claimed and never lowered after a successful create, so a Get
        /// while the engine is out throws.
        /// </summary>
        private int _retainedCount;

        public SingleScriptEnginePool(IScriptEngineFactory factory)
        {
            _factory = factory;
        }

        public IScriptEngine Get()
        {
            var scriptEngine = Interlocked.Exchange(ref _scriptEngine, null);

            if (scriptEngine != null)
            {
                return scriptEngine;
            }

            if (Interlocked.CompareExchange(ref _retainedCount, 1, 0) != 0)
            {
                throw new InvalidOperationException("Only one script engine can be obtained from SingleScriptEnginePool");
            }

            try
            {
                return _factory.Create();
            }
            catch (Exception)
            {
                // Releases the claim so a later Get can try the factory again.
                Interlocked.Decrement(ref _retainedCount);

                throw;
            }
        }

        public void Return(IScriptEngine scriptEngine)
        {
            if (Interlocked.CompareExchange(ref _scriptEngine, scriptEngine, null) != null)
            {
                throw new InvalidOperationException("Attempt to return more then one script engine");
            }
        }

        public void Dispose()
        {
            // Disposes only an engine sitting in the slot; a checked-out engine is left alone.
            Interlocked.Exchange(ref _scriptEngine, null)?.Dispose();
        }
    }
}
