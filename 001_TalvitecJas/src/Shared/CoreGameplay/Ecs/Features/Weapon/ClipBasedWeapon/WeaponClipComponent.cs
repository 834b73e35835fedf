/*
 * Holds the number of rounds left in a weapon clip on both client and server. It implements the
 * replication contract for that count: copying it, comparing it, and reading or writing it as a
 * single unsigned integer.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon
{
    [Client, Server]
    public class WeaponClipComponent : IInterpolationComponent
    {
        public uint rounds;

        public void CopyTo(IReplicationComponent component)
        {
            ((WeaponClipComponent)component).rounds = rounds;
        }

        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            // Rounds are a whole count, so nothing is blended: the value jumps straight to the end
            // snapshot whatever the progress.
            rounds = ((WeaponClipComponent)end).rounds;
        }

        public void ReadFrom(IDataReader reader)
        {
            rounds = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(rounds);
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            return ((WeaponClipComponent)component).rounds.Equals(rounds);
        }
    }
}
