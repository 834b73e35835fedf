/*
 * Client and server float timeout component, replicated as a plain float. When interpolated it
 * jumps to the end value instead of blending.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client,Server]
    public class WeaponTimeoutComponent : IInterpolationComponent
    {
        public float value;

        public void CopyTo(IReplicationComponent component)
        {
            ((WeaponTimeoutComponent)component).value = value;
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            // Start and progress are ignored, so the value snaps straight to the newest state.
            value = ((WeaponTimeoutComponent)end).value;
        }

        public void ReadFrom(IDataReader reader)
        {
            value = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(value);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var other = (WeaponTimeoutComponent)component;
            // Values within 0.0001 count as equal; 1.00005 matches 1.0.
            return Mathf.Abs(value - other.value) < 0.0001;
        }
    }
}
