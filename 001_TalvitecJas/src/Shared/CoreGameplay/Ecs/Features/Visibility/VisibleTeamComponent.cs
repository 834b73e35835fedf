/*
 * Flag that VisibilityTeamTrackingSystem sets and clears according to whether the player's team
 * currently sees the entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibleTeamComponent : IComponent
    {
    }
}
