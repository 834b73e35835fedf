/*
 * Runs a fixed list of ECS systems from Unity's FixedUpdate with a time service adapted to the
 * physics step. SetTimeService must be called and systems assigned before the first FixedUpdate.
 * The returned service is the one those systems should read: it reports the game's frame and start
 * time but uses Unity's fixedDeltaTime as the delta.
 */
using UnityEngine;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  public class PhysicsTickUnityCallback : MonoBehaviour
  {
    private PhysicsTime _physicsTime;
    public IExecuteSystem[] systems;

    public ITimeService SetTimeService(ITimeService timeService)
    {
      _physicsTime = new PhysicsTime(timeService);
      return _physicsTime;
    }

    private void FixedUpdate()
    {
      _physicsTime.Prepare();
      int length = systems.Length;
      for (int i = 0; i < length; ++i)
      {
        systems[i].Execute();
      }
    }

    private class PhysicsTime : ITimeService
    {
      private readonly ITimeService _gameTime;

      public PhysicsTime(ITimeService gameTime)
      {
        _gameTime = gameTime;
      }

      public uint CurrentFrame { get; private set; }
      public float TimeSinceLastFrameSeconds { get; private set; }
      public float TimeSinceStart { get; private set; }

      public void Prepare()
      {
        CurrentFrame = _gameTime.CurrentFrame;
        TimeSinceStart = _gameTime.TimeSinceStart;
        // Example: with fixedDeltaTime 0.02, every system sees a 0.02 s step regardless of the
        // render frame rate.
        TimeSinceLastFrameSeconds = UnityEngine.Time.fixedDeltaTime;
      }

      public void Update(uint currentFrame, float timeSinceLastFrameMillis, float timeSinceStart)
      {
        // Use method Prepare
      }
    }
  }
}
