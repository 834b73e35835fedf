/*
 * Recycles ShadowServerContext instances. Each factory owns one ComponentsPool, which every
 * context it creates shares, and released contexts are pushed back unchanged for reuse.
 * ShadowServerContextFactoryPool does the same for whole factories and guards its static stack
 * with a lock, while a factory itself takes no lock.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression
{
    public class ShadowServerContextFactory
    {
        private readonly ComponentsPool _componentsPool = new ComponentsPool();
        private readonly Stack<ShadowServerContext> _contextsPool = new Stack<ShadowServerContext>();

        public ShadowServerContext GetContext()
        {
            return _contextsPool.Count == 0
                ? new ShadowServerContext(_componentsPool)
                : _contextsPool.Pop();
        }

        public void Release(ShadowServerContext context)
        {
            _contextsPool.Push(context);
        }
    }

    public static class ShadowServerContextFactoryPool
    {
        private static readonly Stack<ShadowServerContextFactory> Pool = new Stack<ShadowServerContextFactory>();

        public static ShadowServerContextFactory GetContextFactory()
        {
            lock (Pool) return Pool.Count == 0
                ? new ShadowServerContextFactory()
                : Pool.Pop();
        }

        public static void ReleaseContextFactory(ShadowServerContextFactory factory)
        {
            lock (Pool) Pool.Push(factory);
        }
    }
}
