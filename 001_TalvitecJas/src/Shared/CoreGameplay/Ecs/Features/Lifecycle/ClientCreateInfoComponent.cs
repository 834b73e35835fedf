/*
 * Client-side component holding a frame number as an unsigned integer.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    [Client]
    public class ClientCreateInfoComponent : Entitas.IComponent
    {
        public uint frame;
    }
}
