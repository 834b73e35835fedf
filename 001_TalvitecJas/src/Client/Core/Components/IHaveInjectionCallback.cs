/*
 * A hook, named by AfterInjection, that an object implements to act once dependency injection has
 * finished.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public interface IHaveInjectionCallback
    {
        void AfterInjection();
    }
}
