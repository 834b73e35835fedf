/*
 * Lifecycle of one AI bound to a client entity. It is initialized with contexts, the entity,
 * custom bundle data and an optional resource holder, can be enabled or disabled, and is updated
 * with a time value.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai {
    public interface IAiController {
        ClientEntity Entity { get; }
        Contexts Contexts { get; }
        BundleSnapshot CustomData { get; }
        Maybe<IResourceHolder> ResourceHolder { get; }
        bool IsEnabled { get; }
        void InitializeAi(Contexts contexts, ClientEntity entity, BundleSnapshot customData, Maybe<IResourceHolder> resourceHolder);
        void EnableAi();
        void DisableAi();
        void UpdateAi(float time);
    }
}
