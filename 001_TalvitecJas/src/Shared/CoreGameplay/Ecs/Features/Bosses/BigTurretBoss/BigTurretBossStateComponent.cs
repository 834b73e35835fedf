/*
 * Replicates the boss's state enum as a single byte. During interpolation the value jumps to the
 * end snapshot instead of blending.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Client]
    [Server]
    public class BigTurretBossStateComponent : IInterpolationComponent
    {
        public BigTurretBossState value;

        public void ReadFrom(IDataReader reader)
        {
            // The enum is sent as one byte, so every state value must fit in 0 to 255.
            value = (BigTurretBossState)reader.ReadByte();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteByte((byte)value);
        }

        /// <summary>
        /// The start value and progress are ignored, so the state takes the end value as soon as
        /// interpolation begins.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            value = ((BigTurretBossStateComponent)end).value;
        }

        /// <summary>
        /// Both this method and EqualsTo cast their argument, so passing any other component type
        /// throws InvalidCastException.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((BigTurretBossStateComponent)component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((BigTurretBossStateComponent)component).value == value;
        }
    }
}
