/*
 * Copies the targets in inTargets that pass every configured condition into outTargets, keeping
 * their input order. A target must match all six cases: ally, enemy and bot flags, then distance,
 * hp and hp percentage. The first mismatch skips it.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiFilterTargets : AiEcsActionBase
    {
        public SharedListOfTargets inTargets;

        public SharedListOfTargets outTargets;

        public BoolCase isAlly;

        public BoolCase isEnemy;

        public BoolCase isBot;

        public FloatCase range;

        public FloatCase hp;

        public FloatCase hpPercent;

        protected override void OnInit()
        {
            // The three float cases get customData at init, before any update compares values.
            base.OnInit();
            range.SetCustomData(customData);
            hp.SetCustomData(customData);
            hpPercent.SetCustomData(customData);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            // The output is created with room for 10 entries on first use and emptied on every
            // run. It holds only this run's matches, and an empty result still returns Success.
            outTargets.Value ??= new(10);
            outTargets.Value.Clear();

            for (var i = 0; i < inTargets.Value.count; i++)
            {
                ref var target = ref inTargets.Value.Get(i);
                
                if (!ConditionsUtils.IsMatch(target.isAlly, isAlly))
                {
                    continue;
                }
                
                if (!ConditionsUtils.IsMatch(target.isEnemy, isEnemy))
                {
                    continue;
                }
                
                if (!ConditionsUtils.IsMatch(target.isBot, isBot))
                {
                    continue;
                }

                // The range case is compared with each entry's stored distance field.
                if (!ConditionsUtils.IsMatch(target.distance, range))
                {
                    continue;
                }
                
                if (!ConditionsUtils.IsMatch(target.hp, hp))
                {
                    continue;
                }
                
                if (!ConditionsUtils.IsMatch(target.hpPercent, hpPercent))
                {
                    continue;
                }
                
                outTargets.Value.AddEntry(target);
            }

            return TaskStatus.Success;
        }
    }
}
