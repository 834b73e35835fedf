/*
 * Replicated meta component describing a beacon's fixed parameters: squared radius, height,
 * several point values and the starting team. ReadFrom and WriteTo must keep the same field order,
 * six floats followed by the team id as an int, or values land in the wrong fields. EqualsTo
 * treats floats within Tolerance as equal but compares the team exactly.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    [Meta]
    public class BeaconDescriptionComponent : IReplicationComponent
    {
        /// <summary>
        /// Largest absolute difference per float that EqualsTo accepts; for example, heights 2.0
        /// and 2.00005 compare equal, while 2.0 and 2.001 do not.
        /// </summary>
        private const double Tolerance = 0.0001;

        public float sqrRadius;
        public float height;
        public float teamPoints;
        public float pointsCapacity;
        public float pointsPerInvader;
        public float pointsReverse;
        public Team initialTeam;

        public void ReadFrom(IDataReader reader)
        {
            sqrRadius = reader.ReadFloat();
            height = reader.ReadFloat();
            teamPoints = reader.ReadFloat();
            pointsCapacity = reader.ReadFloat();
            pointsPerInvader = reader.ReadFloat();
            pointsReverse = reader.ReadFloat();
            // The team travels as its integer Id and is rebuilt with the Team constructor,
            // mirroring WriteInt(initialTeam.Id) in WriteTo.
            initialTeam = new Team(reader.ReadInt());
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(sqrRadius);
            writer.WriteFloat(height);
            writer.WriteFloat(teamPoints);
            writer.WriteFloat(pointsCapacity);
            writer.WriteFloat(pointsPerInvader);
            writer.WriteFloat(pointsReverse);
            writer.WriteInt(initialTeam.Id);
        }

        public void CopyTo(IReplicationComponent component)
        {
            BeaconDescriptionComponent copy = (BeaconDescriptionComponent) component;
            copy.sqrRadius = sqrRadius;
            copy.height = height;
            copy.teamPoints = teamPoints;
            copy.pointsCapacity = pointsCapacity;
            copy.pointsPerInvader = pointsPerInvader;
            copy.pointsReverse = pointsReverse;
            copy.initialTeam = initialTeam;
        }

        /// <summary>
        /// Every float must be within Tolerance, and initialTeam uses Team's == operator with no
        /// tolerance.
        /// </summary>
        public bool EqualsTo(IReplicationComponent component)
        {
            BeaconDescriptionComponent other = (BeaconDescriptionComponent) component;
            return Mathf.Abs(sqrRadius - other.sqrRadius) <= Tolerance &&
                   Mathf.Abs(height - other.height) <= Tolerance &&
                   Mathf.Abs(teamPoints - other.teamPoints) <= Tolerance &&
                   Mathf.Abs(pointsCapacity - other.pointsCapacity) <= Tolerance &&
                   Mathf.Abs(pointsPerInvader - other.pointsPerInvader) <= Tolerance &&
                   Mathf.Abs(pointsReverse - other.pointsReverse) <= Tolerance &&
                   initialTeam == other.initialTeam;
        }
    }
}
