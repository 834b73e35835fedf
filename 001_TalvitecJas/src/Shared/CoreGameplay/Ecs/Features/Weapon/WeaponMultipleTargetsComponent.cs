/*
 * Replicated component storing how many targets a weapon spreads projectiles over, sent as a full
 * int. WeaponProjectileSpawnResolver caps this count by the number of available target entries.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client,Server,Meta]
    public class WeaponMultipleTargetsComponent : IReplicationComponent
    {
        public int targetsCount;

        public void ReadFrom(IDataReader reader)
        {
            targetsCount = reader.ReadInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(targetsCount);
        }

        /// <summary>
        /// CopyTo and EqualsTo cast their argument, so they must only receive another
        /// WeaponMultipleTargetsComponent.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((WeaponMultipleTargetsComponent)component).targetsCount = targetsCount;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((WeaponMultipleTargetsComponent)component).targetsCount == targetsCount;
        }
    }
}
