/*
 * Team component shared by the client, server and meta contexts, replicated as the team's integer
 * id.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams
{
    [Client]
    [Server]
    [Meta]
    public class TeamComponent : IReplicationComponent
    {
        public Team value;

        public void ReadFrom(IDataReader reader)
        {
            value = new Team(reader.ReadInt());
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(value.Id);
        }

        /// <summary>
        /// CopyTo and EqualsTo both cast directly, so their argument must be a TeamComponent.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((TeamComponent)component).value = value;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((TeamComponent)component).value.Equals(value);
        }
    }
}
