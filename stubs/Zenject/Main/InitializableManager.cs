// Stand-in for Zenject's InitializableManager: calls Initialize once on every IInitializable bound
// in its own container, in binding order.
using System.Collections.Generic;

namespace Zenject
{
    public class InitializableManager
    {
        private readonly List<IInitializable> _initializables;
        private bool _initialized;

        public InitializableManager(DiContainer container)
        {
            _initializables = container.ResolveAllLocal<IInitializable>();
        }

        public void Initialize()
        {
            if (_initialized)
            {
                throw new ZenjectException("InitializableManager.Initialize was called twice");
            }

            _initialized = true;
            foreach (var initializable in _initializables)
            {
                initializable.Initialize();
            }
        }
    }
}
