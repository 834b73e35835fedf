/*
 * Contract for filling in the dependencies of an already constructed target object.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public interface IDependencyInjector
    {
        void Inject(object target);
    }
}
