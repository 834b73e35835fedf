/*
 * Behaviour tree action that triggers the agent's ability input at most once every StubPeriod
 * seconds and always reports Success.
 */
using System.Diagnostics;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Abilities
{
  [TaskCategory("JAS/Abilities")]
  public class AiUseAbility : AiEcsActionBase
  {
    private const float StubPeriod = 5F;

    /// <summary>
    /// The stopwatch starts at construction, so the first trigger comes 5 seconds after the task is
    /// created. At 3 seconds an update returns Success without setting any input.
    /// </summary>
    private readonly Stopwatch _timeSinceLastActivation = Stopwatch.StartNew();

    protected override TaskStatus OnEcsActionUpdate()
    {
      if (_timeSinceLastActivation.Elapsed.TotalSeconds < StubPeriod)
      {
        return TaskStatus.Success;
      }

      InputUtils.SetInputAi(entity);
      InputUtils.SetInputAbility(entity, true);

      _timeSinceLastActivation.Restart();

      return TaskStatus.Success;
    }
  }
}
