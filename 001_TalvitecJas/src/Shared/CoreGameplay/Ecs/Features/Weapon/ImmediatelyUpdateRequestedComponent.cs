/*
 * Entitas flag component with no data, tagged [Client]; only its presence on an entity carries
 * meaning.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class ImmediatelyUpdateRequestedComponent : Entitas.IComponent
    {
    }
}
