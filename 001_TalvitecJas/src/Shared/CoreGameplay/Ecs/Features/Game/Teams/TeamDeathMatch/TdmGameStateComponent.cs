/*
 * Replicated team deathmatch score that holds one point counter per team. Both counters are
 * written and read as ints in the order team A then team B, so ReadFrom and WriteTo must change
 * together. CopyTo overwrites both fields of the target, and EqualsTo compares them exactly.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.TeamDeathMatch
{
    [Server]
    public class TdmGameStateComponent : ReplicationComponentBase<TdmGameStateComponent>
    {
        public int teamAPoints;
        public int teamBPoints;

        public override void ReadFrom(IDataReader reader)
        {
            teamAPoints = reader.ReadInt();
            teamBPoints = reader.ReadInt();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(teamAPoints);
            writer.WriteInt(teamBPoints);
        }

        public override void CopyTo(TdmGameStateComponent component)
        {
            component.teamAPoints = teamAPoints;
            component.teamBPoints = teamBPoints;
        }

        public override bool EqualsTo(TdmGameStateComponent component)
        {
            return component.teamAPoints == teamAPoints
                   && component.teamBPoints == teamBPoints;
        }
    }
}
