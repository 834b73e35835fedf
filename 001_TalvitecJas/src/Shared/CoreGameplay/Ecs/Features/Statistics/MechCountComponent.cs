/*
 * Server component holding a single byte value through ByteRIComponentBase, with nothing added
 * here.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class MechCountComponent: ByteRIComponentBase<MechCountComponent>
    {
    }
}
