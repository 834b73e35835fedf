/*
 * Decides whether two server entities are allies by comparing their teams, taking a team from the
 * entity itself or from the actor that owns it.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Extensions
{
    public static class EcsTeamExtensions
    {
        /// <summary>
        /// The result is Union only when both entities resolve a team and the teams are equal; if
        /// either has none, the result is Enemy.
        /// </summary>
        public static Union GetUnion(this ServerEntity entity1, ServerEntity entity2, ServerContext context)
        {
            var entity1HasTeam = entity1.TryGetTeam(context, out var team1);
            var entity2HasTeam = entity2.TryGetTeam(context, out var team2);

            // Assume members w/o any teams are enemies
            if (entity1HasTeam && entity2HasTeam)
            {
                return team1 == team2 ? Union.Union : Union.Enemy;
            }

            return Union.Enemy;
        }
        
        /// <summary>
        /// For example, an entity with no Team but an OwnerId pointing at an actor on some team
        /// gets that actor's team. Without an OwnerId, a found actor, or an actor team, it yields
        /// Team.None and false.
        /// </summary>
        public static bool TryGetTeam(this ServerEntity entity, ServerContext context, out Team team)
        {
            if (entity.hasTeam)
            {
                team = entity.team.value;
                return true;
            }

            if (!entity.hasOwnerId)
            {
                team = Team.None;
                return false;
            }

            var actorId = entity.ownerId.Value;
            var actor = context.GetEntityWithActor(actorId);
            if (actor == null!)
            {
                team = Team.None;
                return false;
            }

            if (!actor.hasTeam)
            {
                team = Team.None;
                return false;
            }

            team = actor.team.value;
            return true;
        }
    }
}
