/*
 * Weapon component with no data that can be replicated and interpolated. Reading, writing, copying
 * and interpolating do nothing, and EqualsTo always reports equal, so only whether an entity has
 * the component carries meaning.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Server]
    [Client]
    public class DisabledWeaponComponent : 
        IInterpolationComponent
    {
        public void ReadFrom(IDataReader reader)
        {
           
        }

        public void WriteTo(IDataWriter writer)
        {
           
        }

        public void CopyTo(IReplicationComponent component)
        {
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Any two instances compare equal because there is no state that could differ.
            return true;
        }

        public void Interpolate(
                Entitas.IComponent start,
                Entitas.IComponent end,
                float progress)
        {
        }
    }
}
