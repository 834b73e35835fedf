// Stand-in for Zenject's ConcreteBinderGeneric: names the concrete type a contract is bound to.
namespace Zenject
{
    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        public ConcreteBinderGeneric(BindInfo bindInfo) : base(bindInfo)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            BindInfo.ConcreteType = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(BindInfo);
        }
    }
}
