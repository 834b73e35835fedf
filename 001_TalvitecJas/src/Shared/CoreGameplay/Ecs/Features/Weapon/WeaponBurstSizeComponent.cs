/*
 * Replicated state of a running burst: the shots still to fire and the frame of the first shot,
 * which the remaining shots reuse.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    [Server]
    public class WeaponBurstSizeComponent : IInterpolationComponent
    {
        public uint needShoot;
        public uint frame;

        /// <summary>
        /// Reads in the same order that WriteTo writes: needShoot, then frame.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            needShoot = reader.ReadUInt();
            frame = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(needShoot);
            writer.WriteUInt(frame);
        }

        public void CopyTo(IReplicationComponent component)
        {
            // Assumes the other component has this exact type; any other type fails the cast.
            var target = (WeaponBurstSizeComponent) component;
            target.needShoot = needShoot;
            target.frame = frame;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (WeaponBurstSizeComponent) component;
            return other.needShoot == needShoot && other.frame == frame;
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            // Always throws; this component is never meant to be interpolated.
            throw new JasException($"{nameof(WeaponBurstSizeComponent)} should not call interpolation method");
        }
    }
}
