/*
 * Event component naming the team that a boss damage reward is for.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    [Events]
    public class BossDamagedRewardEventComponent: Entitas.IComponent
    {
        public Team team;
    }
}
