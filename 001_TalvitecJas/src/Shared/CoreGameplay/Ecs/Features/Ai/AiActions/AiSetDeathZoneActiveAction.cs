/*
 * Behaviour tree action that schedules a SetDeathZoneStateRpc turning the death zone named
 * deathZoneName on or off. It reports Success as soon as the call is scheduled, without waiting
 * for a result.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions
{
  public class AiSetDeathZoneActiveAction :  AiEcsActionBase
  {
    [UsedImplicitly]
    public bool isEnabled;
    
    [UsedImplicitly]
    public string deathZoneName;
    
    protected override BehaviorDesigner.Runtime.Tasks.TaskStatus OnEcsActionUpdate()
    { 
      var cmd = SetDeathZoneStateRpc.Get();
      cmd.IsActive = isEnabled;
      cmd.ZoneId = deathZoneName;

      Rpc.Rpc.ScheduleRpcCall(contexts, cmd);
    
      return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
  }
}
