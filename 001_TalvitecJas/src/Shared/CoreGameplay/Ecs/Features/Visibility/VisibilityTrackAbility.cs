/*
 * Server-side boolean component, built on BoolRIComponentBase, that marks an entity as able to
 * track visibility.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Server]
    public class VisibilityTrackAbility : BoolRIComponentBase<VisibilityTrackAbility>
    {
    }
}
