/*
 * Registers the server environment systems on the pipeline: a one-shot spawn of dynamic
 * environment objects, their per-frame time update, and a spawn of animatable objects. Both
 * spawners draw identities from the same factory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public static class EnvironmentServerModule
    {
        public static void Init(Contexts contexts, ITimeService timeService, IEntityIdentityFactory identityFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new DynamicEnvironmentServerSpawnSystem(contexts, identityFactory));
            pipeline.AddExecuteSystem(new DynamicEnvironmentServerUpdateSystem(contexts, timeService));
            
            pipeline.AddSpawnSystem(new AnimatableObjectServerSpawnSystem(contexts, identityFactory));
        }
    }
}
