/*
 * Registers the server side of the animation feature by adding the animatable object command
 * handler to the pipeline's execute systems.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation
{
    public static class AnimationServerModule
    {
        public static void Init(Contexts contexts, ServerGamePipeline pipeline, ITimeService timeService)
        {
            pipeline.AddExecuteSystem(new AnimatableObjectCommandServerSystem(contexts, timeService));
        }
    }
}
