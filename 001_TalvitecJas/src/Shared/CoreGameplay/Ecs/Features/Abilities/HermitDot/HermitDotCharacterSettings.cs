/*
 * Per-character instant damage amount used for each queued hermit stack; it is filled at spawn
 * from config or meta.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Meta, Server]
    public class HermitDotCharacterSettings : AutoReplicationBase
    {
        public UintField instantDamageAmount;

        public HermitDotCharacterSettings()
        {
            instantDamageAmount = Uint();
        }
    }
}
