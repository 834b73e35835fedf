using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    /// <summary>
    /// Holds reference to <see cref="IWeaponEventsHandler"/>
    /// </summary>
    [Client]
    public class ClientWeaponEventsComponent : IComponent
    {
        /// <summary>
        /// Handler for weapon events raised on this client entity.
        /// </summary>
        public IWeaponEventsHandler handler;
    }
}
