// Stand-in for Zenject's FromBinder: where the bound object comes from (a new object by default).
namespace Zenject
{
    public class FromBinder : ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        public FromBinder(BindInfo bindInfo) : base(bindInfo)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNew()
        {
            return this;
        }

        protected ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstanceBase(object instance)
        {
            BindInfo.SetInstance(instance);
            return this;
        }
    }
}
