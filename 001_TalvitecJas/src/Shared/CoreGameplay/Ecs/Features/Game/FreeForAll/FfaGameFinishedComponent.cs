/*
 * Server component naming the winning actor of a free-for-all game. It is written as the actor
 * id's int value and rebuilt through CcgActorId.ValueOf.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.FreeForAll
{
    /// <summary>
    /// Set on the game entity when a free-for-all game ends, naming the winning actor.
    /// </summary>
    [Server]
    public class FfaGameFinishedComponent : ReplicationComponentBase<FfaGameFinishedComponent>
    {
        public CcgActorId winner;

        public override void ReadFrom(IDataReader reader)
        {
            // Must read exactly the one int that WriteTo writes.
            winner = CcgActorId.ValueOf(reader.ReadInt());
        }

        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(winner.Value);
        }

        public override void CopyTo(FfaGameFinishedComponent component)
        {
            component.winner = winner;
        }

        public override bool EqualsTo(FfaGameFinishedComponent component)
        {
            // Equality is CcgActorId's own Equals, so it follows that type's rules.
            return component.winner.Equals(winner);
        }
    }
}
