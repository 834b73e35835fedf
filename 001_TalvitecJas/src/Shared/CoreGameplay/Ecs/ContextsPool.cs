/*
 * Recycles Contexts instances through a static stack, with every access under a lock on the stack.
 * Get pops a pooled instance, or builds a new one when the stack is empty. Return removes event
 * handlers, resets every context and cleans pooled components before pushing the instance back. If
 * any of that throws, the error is logged and the instance is dropped instead of pooled. Returning
 * the same instance twice pushes it twice.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public static class ContextsPool
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(ContextsPool));
        private static readonly Stack<Contexts> Pool = new();

        public static Contexts Get()
        {
            lock (Pool)
            {
                return Pool.Count == 0
                    ? new Contexts()
                    : Pool.Pop();
            }
        }

        public static void Return(Contexts contexts)
        {
            lock (Pool)
            {
                try
                {
                    foreach (var context in contexts.allContexts)
                    {
                        context.RemoveAllEventHandlers();
                        context.Reset();
                    }

                    CleanupPooledComponents(contexts);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Error on reset contexts");
                    return;
                }
                Pool.Push(contexts);
            }
        }

        private static void CleanupPooledComponents(Contexts contexts)
        {
            foreach (var context in contexts.allContexts)
            {
                CleanupPooledComponents(context);
            }
        }

        private static void CleanupPooledComponents(Entitas.IContext contexts)
        {
            foreach (var componentPool in contexts.componentPools)
            {
                if (componentPool == null || componentPool.Count == 0)
                {
                    continue;
                }

                // The loop stops at the first component that is not an ICleanupComponent, so only
                // the components before it in that pool get Cleanup called.
                foreach (var component in componentPool)
                {
                    if (component is not ICleanupComponent cleanupComponent)
                    {
                        break;
                    }

                    cleanupComponent.Cleanup();
                }
            }
        }
    }
}
