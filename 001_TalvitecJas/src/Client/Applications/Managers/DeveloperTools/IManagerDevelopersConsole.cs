/*
 * Lets a developer console switch contexts on and off; each context has its own Activate and
 * Deactivate hooks.
 */
namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
    public interface IManagerDevelopersConsole
    {
        void ActivateContext(IDeveloperConsoleContext context);
        void DeactivateContext(IDeveloperConsoleContext context);
    }

    public interface IDeveloperConsoleContext
    {
        void Activate();
        void Deactivate();
    }
}
