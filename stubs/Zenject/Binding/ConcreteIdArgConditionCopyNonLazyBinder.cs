// Stand-in for Zenject's ConcreteIdArgConditionCopyNonLazyBinder: the end of a bind statement.
namespace Zenject
{
    public class ConcreteIdArgConditionCopyNonLazyBinder
    {
        public ConcreteIdArgConditionCopyNonLazyBinder(BindInfo bindInfo)
        {
            BindInfo = bindInfo;
        }

        protected BindInfo BindInfo { get; }
    }
}
