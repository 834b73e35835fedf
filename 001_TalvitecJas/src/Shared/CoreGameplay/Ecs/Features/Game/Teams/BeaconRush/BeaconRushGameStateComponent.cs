/*
 * Server component holding the two teams' beacon rush points, serialized as two floats in the
 * fixed order team A, then team B.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush
{
    /// <summary>
    /// The win points each team has gathered in a beacon rush game.
    /// </summary>
    [Server]
    public class BeaconRushGameStateComponent : ReplicationComponentBase<BeaconRushGameStateComponent>
    {
        public float teamAPoints;
        public float teamBPoints;

        public override void ReadFrom(IDataReader reader)
        {
            // Must read in the order WriteTo writes; swapping either side swaps the teams' scores.
            teamAPoints = reader.ReadFloat();
            teamBPoints = reader.ReadFloat();
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(teamAPoints);
            writer.WriteFloat(teamBPoints);
        }

        public override void CopyTo(BeaconRushGameStateComponent component)
        {
            component.teamAPoints = teamAPoints;
            component.teamBPoints = teamBPoints;
        }

        public override bool EqualsTo(BeaconRushGameStateComponent component)
        {
            // Exact float comparison: any change in either score, however small, counts as
            // different.
            return component.teamAPoints == teamAPoints
                   && component.teamBPoints == teamBPoints;
        }
    }
}
