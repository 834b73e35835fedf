/*
 * Replicated server state of one beacon: its capture points plus an optional owner team and an
 * optional invader team. It writes itself to the network data streams and reads itself back,
 * copies its values into another instance, and compares itself against one. The comparison uses a
 * small float tolerance so that tiny drifts in points don't count as changes.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    [Server]
    public class BeaconStateComponent : IReplicationComponent
    {
        public float points;
        public Maybe<Team> owner;
        public Maybe<Team> invader;


        /// <summary>
        /// Field order must mirror WriteTo exactly: points, then an owner flag followed by a team
        /// id only when the flag is set, then the same pair for the invader.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            points = reader.ReadFloat();

            var hasOwner = reader.ReadBool();
            owner = hasOwner ? Maybe.Some(new Team(reader.ReadInt())) : Maybe<Team>.None;

            var hasInvader = reader.ReadBool();
            invader = hasInvader ? Maybe.Some(new Team(reader.ReadInt())) : Maybe<Team>.None;
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(points);
            if (owner.TryGet(out var ownerTeam))
            {
                writer.WriteBool(true);
                writer.WriteInt(ownerTeam.Id);
            }
            else
            {
                writer.WriteBool(false);
            }

            if (invader.TryGet(out var invaderTeam))
            {
                writer.WriteBool(true);
                writer.WriteInt(invaderTeam.Id);
            }
            else
            {
                writer.WriteBool(false);
            }
        }

        public void CopyTo(IReplicationComponent component)
        {
            // CopyTo and EqualsTo both cast the argument directly, so passing any other component
            // type throws an InvalidCastException.
            var beaconState = (BeaconStateComponent)component;
            beaconState.points = points;
            beaconState.owner = owner;
            beaconState.invader = invader;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var beaconState = (BeaconStateComponent)component;
            // Points that differ by at most 0.0001 count as equal, while owner and invader must
            // match exactly.
            return Mathf.Abs(points - beaconState.points) <= 0.0001
                   && owner.Equals(beaconState.owner) && invader.Equals(beaconState.invader);
        }
    }
}
