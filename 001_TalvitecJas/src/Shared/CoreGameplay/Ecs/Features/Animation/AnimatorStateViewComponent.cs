/*
 * Client-side component holding an entity's animator state view and a last applied command index.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation
{
    [Client]
    public class AnimatorStateViewComponent : IComponent
    {
        public IAnimatorStateView view;
        public uint lastAppliedCommandIdx;
    }
}
