/*
 * Registers a client entity for sound through its client context.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound
{
    public interface ISoundRegister
    {
        void RegisterObject(ClientContext clientContext, ClientEntity entity);
    }
}
