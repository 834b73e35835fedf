/*
 * Condition on a single target. It succeeds only if the target exists on the client, its bot flag
 * matches isBot, and its health percentage matches the hpPercent case.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [UsedImplicitly]
    [TaskCategory("JAS/Targeting")]
    public class AiCheckTargetHp : AiEcsActionBase
    {
        [UsedImplicitly] public SharedTarget target;

        [UsedImplicitly] public BoolCase isBot;

        [UsedImplicitly] public FloatCase hpPercent;

        protected override void OnInit()
        {
            base.OnInit();
            // Passes this task's customData to the hp case at init, before any update reads it.
            hpPercent.SetCustomData(customData);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            var clientEntity = contexts.client.GetEntityWithEntityIdentity(target.Value);
            if (clientEntity is null)
            {
                return TaskStatus.Failure;
            }

            if (!ConditionsUtils.IsMatch(clientEntity.hasAiBehaviour, isBot))
            {
                return TaskStatus.Failure;
            }

            // The percentage comes from the same Utils helper that AiResolveTargets uses to fill
            // in target hp.
            var hpPercentValue = Utils.GetHpPercent(contexts, target.Value, out _);
            if (!ConditionsUtils.IsMatch(hpPercentValue, hpPercent))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
