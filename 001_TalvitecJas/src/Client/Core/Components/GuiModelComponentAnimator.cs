/*
 * Model component that exposes one event per Unity Animator parameter kind: trigger, bool, float
 * and int. Each event pairs an AnimateArgs, used for the handshake with the caller, with an
 * AnimatorArgs naming the parameter and, except for triggers, the value to set.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiModelComponentAnimator : ModelComponentBase
    {
        public IGameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs>> SetTrigger { get; } =
            new GameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs>>();

        public IGameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<bool>>> SetBool { get; } =
            new GameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<bool>>>();

        public IGameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<float>>> SetFloat { get; } =
            new GameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<float>>>();

        public IGameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<int>>> SetInt { get; } =
            new GameEvent<GenericPairEventArgs<AnimateArgs, AnimatorArgs<int>>>();
    }
}
