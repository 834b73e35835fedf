/*
 * Replicated winner of a team match. The team is sent as its int Id, and ReadFrom rebuilds it with
 * new Team(id), so the Id is the only team data that survives serialization. CopyTo assigns the
 * same Team to the target, and EqualsTo relies on Team.Equals.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams
{
    [Server]
    public class TeamsGameFinishComponent : IReplicationComponent
    {
        public Team winnerTeam;
        
        public void ReadFrom(IDataReader reader)
        {
            winnerTeam = new Team(reader.ReadInt());
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(winnerTeam.Id);
        }

        public void CopyTo(IReplicationComponent component)
        {
            ((TeamsGameFinishComponent)component).winnerTeam = winnerTeam;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((TeamsGameFinishComponent)component).winnerTeam.Equals(winnerTeam);
        }
    }
}
