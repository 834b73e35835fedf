/*
 * Meta component pairing a string id with a settings object. ReadFrom, WriteTo, CopyTo and
 * EqualsTo all handle only the id, so settings has to be assigned separately wherever the
 * component is used.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    /// <summary>
    /// Contains settings for boss death sequence. Replicates only ID.
    /// </summary>
    [Meta]
    public class BossDeathSequenceSettingsComponent : IReplicationComponent
    {
        /// <summary>
        /// Non-unique entity index. The client death system looks settings up by this id and takes
        /// the first match.
        /// </summary>
        [EntityIndex]
        public string id;
        
        /// <summary>
        /// Not touched by replication or CopyTo; two components with equal ids compare equal even
        /// if their settings objects differ.
        /// </summary>
        public IBigTurretBossSettings settings;
        
        public void ReadFrom(IDataReader reader)
        {
            id = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(id);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((BossDeathSequenceSettingsComponent)component).id = id;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            BossDeathSequenceSettingsComponent other = (BossDeathSequenceSettingsComponent)component;
            return string.Equals(id, other.id);
        }
    }
}
