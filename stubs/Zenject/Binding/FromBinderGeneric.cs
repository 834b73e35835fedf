// Stand-in for Zenject's FromBinderGeneric: binds a typed instance.
namespace Zenject
{
    public class FromBinderGeneric<TContract> : FromBinder
    {
        public FromBinderGeneric(BindInfo bindInfo) : base(bindInfo)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            return FromInstanceBase(instance);
        }
    }
}
