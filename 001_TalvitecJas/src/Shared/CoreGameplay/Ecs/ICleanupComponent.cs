/*
 * A component that exposes a Cleanup call.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public interface ICleanupComponent
    {
        void Cleanup();
    }
}
