// Stand-in for Zenject's ConcreteIdBinderGeneric: what DiContainer.Bind returns.
namespace Zenject
{
    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        public ConcreteIdBinderGeneric(BindInfo bindInfo) : base(bindInfo)
        {
        }
    }
}
