/*
 * Component with no data that can be replicated and interpolated; its serialization, copying and
 * interpolation all do nothing.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class FriendlyFireComponent : IInterpolationComponent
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
            // No Equals override is declared, so this is reference equality, true only for the
            // same instance, unlike DisabledWeaponComponent, which always returns true.
            return this.Equals(component);
        }
        public void Interpolate(Entitas.IComponent start, Entitas.IComponent end, float progress)
        {
        }

        /// <summary>
        /// An extra CopyTo overload that takes IInterpolationComponent; it is also empty.
        /// </summary>
        public void CopyTo(IInterpolationComponent component)
        {
           
        }
    }
}
