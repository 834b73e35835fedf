// Stand-in for Zenject's IdScopeConcreteIdArgConditionCopyNonLazyBinder: what BindInstance returns.
namespace Zenject
{
    public class IdScopeConcreteIdArgConditionCopyNonLazyBinder : ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        public IdScopeConcreteIdArgConditionCopyNonLazyBinder(BindInfo bindInfo) : base(bindInfo)
        {
        }
    }
}
