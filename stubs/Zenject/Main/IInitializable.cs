// Stand-in for Zenject's IInitializable: bound objects that InitializableManager initializes.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
