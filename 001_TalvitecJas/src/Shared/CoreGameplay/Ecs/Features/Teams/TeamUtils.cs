/*
 * Extension helpers for resolving teams and comparing them. GetTeam looks at the entity itself,
 * then its owning actor, then up its parent chain, and a client entity without a team falls back
 * to its server counterpart. IsAllyOf and IsEnemyOf use that resolution, while IsAlly and IsEnemy
 * look only at the team components the two entities carry.
 */
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams
{
    public static class TeamUtils
    {
        public static Maybe<Team> GetTeam(this ClientEntity entity, Contexts contexts)
        {
            if (entity.hasTeam)
            {
                return Maybe<Team>.Some(entity.team.value);
            }

            // This fallback reads the client entity's identity, so the entity must carry one.
            var srvEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            return srvEntity != null ? srvEntity.GetTeam(contexts) : Maybe<Team>.None;
        }

        public static Maybe<Team> GetTeam(this ServerEntity entity, Contexts contexts)
        {
            if (entity.hasTeam)
            {
                return Maybe<Team>.Some(entity.team.value);
            }

            var ctx = contexts.server;
            if (entity.hasOwnerId)
            {
                // An owner ends the search: if the owner is missing or has no team, the result is
                // None and the parent chain is not consulted.
                var owner = ctx.GetEntityWithActor(entity.ownerId.Value);
                return owner == null || !owner.hasTeam
                    ? Maybe<Team>.None
                    : Maybe<Team>.Some(owner.team.value);
            }

            // Recursion climbs the parent chain until it reaches an entity with a team or an
            // owner, or a parentless entity that yields None.
            return entity.hasParent
                ? ctx.GetEntityWithEntityIdentity(entity.parent.Value).GetTeam(contexts)
                : Maybe<Team>.None;
        }

        public static bool IsAllyOf(this ServerEntity entity, Maybe<Team> optTeam, Contexts contexts)
        {
            // An unknown team on either side means the entities are not allies, so IsEnemyOf
            // reports them as enemies.
            if (!optTeam.TryGet(out var team)) return false;

            var entityTeamOpt = entity.GetTeam(contexts);
            if (!entityTeamOpt.TryGet(out var entityTeam)) return false;

            return entityTeam == team;
        }

        public static bool IsEnemyOf(this ServerEntity entity, Maybe<Team> optTeam, Contexts contexts)
        {
            return !entity.IsAllyOf(optTeam, contexts);
        }

        /// <summary>
        /// Сравнивает две сущности на предмет дружелюбия
        /// </summary>
        /// <param name="entity">Первая сущность для сравнения</param>
        /// <param name="otherEntity">Вторая сущность для сравнения</param>
        /// <returns>True в случае если сущность союзник</returns>
        public static bool IsAlly(this ServerEntity entity, ServerEntity otherEntity)
        {
            // Entities without a team are never allies, even of each other, so IsEnemy is true for
            // any pair where either one lacks a team.
            if (!entity.hasTeam && !otherEntity.hasTeam)
                return false;

            if (!entity.hasTeam || !otherEntity.hasTeam)
                return false;

            return entity.team.value == otherEntity.team.value;
        }

        public static bool IsEnemy(this ServerEntity entity, ServerEntity otherEntity)
        {
            return !entity.IsAlly(otherEntity);
        }

        /// <summary>
        /// Evil, None and any other id outside A and B have no opposing player team and map to
        /// None.
        /// </summary>
        public static Team GetEnemyTeam(this Team team)
        {
            var teamId = team.Id;
            if (teamId == Team.Evil.Id)
                return Team.None;

            if (teamId == Team.None.Id)
                return Team.None;

            if (teamId == Team.A.Id)
                return Team.B;

            if (teamId == Team.B.Id)
                return Team.A;

            return Team.None;
        }

        public static bool IsPlayerTeam(this Team team)
        {
            return Team.PlayerTeamList.Contains(team);
        }
    }
}
