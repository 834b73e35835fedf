/*
 * Builds the bot's working target list from every client entity that has a visibility member and
 * an entity identity. For each entity it records the id, position, distance from the bot, team
 * relation, bot flag, team visibility, whether the bot's tracker sees it, and hp values. The
 * filter, order and pick tasks read these fields. It fails with an empty list when the bot has no
 * visibility tracker.
 */
using BehaviorDesigner.Runtime.Tasks;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiResolveTargets : AiEcsActionBase
    {
        private IGroup<ClientEntity> _targetsGroup;
        public SharedListOfTargets outTargets;

        protected override void OnInit()
        {
            base.OnInit();
            // The group is created once, and Entitas keeps it current, so each update sees the
            // entities that match now.
            _targetsGroup = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.VisibilityMember,
                ClientMatcher.EntityIdentity));
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            outTargets.Value ??= new(10);
            outTargets.Value.Clear();

            if (!entity.hasVisibilityTracker)
            {
                return TaskStatus.Failure;
            }

            var position = entity.position.value;

            // A bot without a team counts as Team.None, and a target without a team counts as
            // Team.Evil. isAlly and isEnemy are always opposite, so a teamless target is an enemy
            // of a teamless bot.
            if (!entity.GetTeam(contexts).TryGet(out var selfTeam))
            {
                selfTeam = Team.None;
            }

            foreach (var target in _targetsGroup)
            {
                var targetPosition = target.position.value;
                // Add returns a reference to a new slot, so the fields below are written directly
                // into the list.
                ref var targetStruct = ref outTargets.Value.Add();
                targetStruct.targetId = target.entityIdentity.value;
                targetStruct.position = targetPosition;
                targetStruct.distance = (position - targetPosition).magnitude;
                var targetTeam = GetTargetTeam(target);
                targetStruct.isAlly = targetTeam == selfTeam;
                targetStruct.isEnemy = targetTeam != selfTeam;
                targetStruct.isBot = target.hasAiBehaviour;
                targetStruct.isVisible = target.isVisibleTeam;
                targetStruct.isInSight = IsInSight(targetStruct.targetId);
                targetStruct.hpPercent = Utils.GetHpPercent(contexts, targetStruct.targetId, out var hp);
                targetStruct.hp = hp;
            }

            return TaskStatus.Success;
        }

        private bool IsInSight(CcgEntityId targetId)
        {
            return entity.hasVisibilityTracker && entity.visibilityTracker.IsVisible(targetId);
        }

        private Team GetTargetTeam(ClientEntity target)
        {
            if (!target.GetTeam(contexts).TryGet(out var team))
            {
                team = Team.Evil;
            }

            return team;
        }
    }
}
