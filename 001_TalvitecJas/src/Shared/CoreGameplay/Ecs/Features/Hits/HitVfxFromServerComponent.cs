/*
 * Server component carrying a VFX name, with the hooks replication uses. It writes and reads the
 * name as one string, copies it into another instance, and compares instances by name.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Newtonsoft.Json;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    [Server]
    public class HitVfxFromServerComponent : IReplicationComponent
    {
        public string name;

        public void ReadFrom(IDataReader reader)
        {
            name = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(name);
        }

        /// <summary>
        /// The target must be a HitVfxFromServerComponent, or the cast throws.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((HitVfxFromServerComponent) component).name = name;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Ordinal string equality on the other instance's name, so that name must not be null.
            return ((HitVfxFromServerComponent) component).name.Equals(name);
        }
    }
}
