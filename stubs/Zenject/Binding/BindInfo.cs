// Stand-in for Zenject's BindInfo: what one Bind statement says (concrete type, instance,
// scope), and the provider that makes the object for it.
using System;

namespace Zenject
{
    public class BindInfo
    {
        public BindInfo(DiContainer container, Type concreteType)
        {
            Container = container;
            ConcreteType = concreteType;
        }

        public DiContainer Container { get; }
        public Type ConcreteType { get; set; }
        public ScopeTypes Scope { get; set; } = ScopeTypes.Transient;
        public bool HasInstance { get; private set; }
        public object Instance { get; private set; }

        public void SetInstance(object instance)
        {
            if (instance == null)
            {
                throw new ZenjectException($"Null instance bound to {ConcreteType}");
            }

            if (!ConcreteType.IsInstanceOfType(instance))
            {
                throw new ZenjectException($"Instance of {instance.GetType()} does not fit {ConcreteType}");
            }

            HasInstance = true;
            Instance = instance;
            ConcreteType = instance.GetType();
        }

        /// <summary>
        /// Provide makes the object itself in this stub, unlike Zenject, where BindInfo only holds
        /// a binding's data and separate providers create the objects.
        /// </summary>
        public object Provide()
        {
            if (HasInstance)
            {
                return Instance;
            }

            if (Scope == ScopeTypes.Singleton)
            {
                return Container.GetOrCreateSingle(ConcreteType);
            }

            return Container.Instantiate(ConcreteType);
        }
    }
}
