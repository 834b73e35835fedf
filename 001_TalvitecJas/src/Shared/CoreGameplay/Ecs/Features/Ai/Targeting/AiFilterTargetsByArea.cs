/*
 * Keeps the targets whose stored position lies inside the bot's area checker, copying them in
 * order from inTargets to outTargets. The task succeeds even when nothing matches.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Area;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiFilterTargetsByArea : AiEcsActionBase
    {
        public SharedListOfTargets inTargets;
        public SharedListOfTargets outTargets;

        private static readonly ILog Log = LogManager.CreateLog<AiFilterTargetsByArea>();
        private AreaCheckerComponent _areaChecker;

        protected override void OnInit()
        {
            base.OnInit();
            // A missing area checker is only logged at init. Updates read entity.areaChecker
            // directly, so the bot needs the component before the task runs.
            if (!entity.hasAreaChecker)
            {
                Log.Error($"ai entity should {typeof(AreaCheckerComponent)} component");
                return;
            }
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            outTargets.Value ??= new(10);
            outTargets.Value.Clear();

            for (var i = 0; i < inTargets.Value.count; i++)
            {
                ref var target = ref inTargets.Value.Get(i);

                // Tests the position stored in the list entry.
                if (entity.areaChecker.IsInside(target.position))
                {
                    outTargets.Value.AddEntry(target);
                }
            }

            return TaskStatus.Success;
        }
    }
}
