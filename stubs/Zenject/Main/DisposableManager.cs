// Stand-in for Zenject's DisposableManager: disposes every IDisposable bound in its own container,
// once, in reverse binding order.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class DisposableManager
    {
        private readonly List<IDisposable> _disposables;
        private bool _disposed;

        public DisposableManager(DiContainer container)
        {
            _disposables = container.ResolveAllLocal<IDisposable>();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            for (var i = _disposables.Count - 1; i >= 0; i--)
            {
                _disposables[i].Dispose();
            }
        }
    }
}
