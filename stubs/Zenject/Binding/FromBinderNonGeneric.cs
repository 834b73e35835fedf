// Stand-in for Zenject's FromBinderNonGeneric: what BindInterfacesTo/BindInterfacesAndSelfTo return.
namespace Zenject
{
    public class FromBinderNonGeneric : FromBinder
    {
        public FromBinderNonGeneric(BindInfo bindInfo) : base(bindInfo)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(object instance)
        {
            return FromInstanceBase(instance);
        }
    }
}
