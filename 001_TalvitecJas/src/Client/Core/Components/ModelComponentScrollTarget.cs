/*
 * Links a scroll target between model and controller: the model holds an OnDragToTarget event and
 * a SetTarget property storing an index with an instantly flag. The controller writes that
 * property and re-raises the model's drag event as its own IntentSetTarget.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentScrollTarget : ModelComponentBase
    {
        public IGameEvent<GameEventSimpleArg<int>> OnDragToTarget { get; } =
            new GameEvent<GameEventSimpleArg<int>>();

        /// <summary>
        /// Key is the target index and Value the instantly flag; this property uses the Always
        /// dispatch mode rather than the default constructor.
        /// </summary>
        public NotifierProperty<KeyValuePair<int, bool>> SetTarget { get; } =
            new NotifierProperty<KeyValuePair<int, bool>>(TypeDispatchEventMode.Always);
    }

    public class GuiControllerScrollTarget : GuiControllerComponentBase<ModelComponentScrollTarget>
    {
        public IGameEvent<GameEventSimpleArg<int>> IntentSetTarget { get; } = new GameEvent<GameEventSimpleArg<int>>();

        public int Target => Model.SetTarget.Value.Key;

        protected override void CustomInit()
        {
            base.CustomInit();
            // Subscribed here and removed in CustomUninit, so forwarding only happens between
            // those two calls.
            Model.OnDragToTarget.AddSubscription(HandleIntentSetTarget);
        }

        public void SetTarget(int index, bool instantly = false)
        {
            // Example: SetTarget(3) stores (3, false), and Target then returns 3.
            Model.SetTarget.Value = new KeyValuePair<int, bool>(index, instantly);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnDragToTarget.RemoveSubscription(HandleIntentSetTarget);
        }

        private void HandleIntentSetTarget(object sender, GameEventSimpleArg<int> args)
        {
            // Passes the original sender and args through unchanged.
            IntentSetTarget.Dispatch(sender, args);
        }
    }
}
