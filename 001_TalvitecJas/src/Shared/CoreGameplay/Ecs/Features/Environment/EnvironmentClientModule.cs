/*
 * Registers the client environment systems on the game builder. These are meta-load systems for
 * dynamic and local environment objects, and spawn systems for dynamic and animatable object
 * views.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public static class EnvironmentClientModule
    {
        public static void Init(Contexts contexts, IViewService viewService, ClientGameBuilder builder, HierarchyLocator sceneHierarchyLocator)
        {
            builder.AddLoadMetaSystem(new DynamicEnvironmentClientLoadSystem());
            builder.AddSpawnSystem(new DynamicEnvironmentClientSpawnSystem(contexts, viewService));
            builder.AddLoadMetaSystem(new LocalEnvironmentObjectClientLoadSystem(contexts, viewService));
            
            // The animatable view spawn system receives the scene hierarchy locator to find its
            // scene objects.
            builder.AddSpawnSystem(new AnimatableObjectClientViewSpawnSystem(contexts, sceneHierarchyLocator));
        }
    }
}
