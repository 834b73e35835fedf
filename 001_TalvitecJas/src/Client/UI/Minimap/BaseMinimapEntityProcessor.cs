/*
 * Shared base for minimap processors: it keeps the Contexts object and the minimap screen for
 * subclasses and owns one SubscribeAggregator, so every subscription a subclass makes through
 * Subscriber is released together by Exit.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.UI.Minimap
{
    /// <summary>
    /// Base processors for Minimap.
    /// </summary>
    public abstract class BaseMinimapEntityProcessor : IMinimapEntityProcessor
    {
        protected readonly Contexts Contexts;
        protected readonly GuiControllerMinimapScreen Screen;
        protected readonly SubscribeAggregator Subscriber;
        public abstract void Execute();


        protected BaseMinimapEntityProcessor(Contexts contexts, GuiControllerMinimapScreen screen)
        {
            Contexts = contexts;
            Screen = screen;
            Subscriber = new SubscribeAggregator();
        }

        public virtual void Exit()
        {
            // Overrides should call this base so the aggregator's subscriptions are released.
            Subscriber.Unsubscribe();
        }
    }
}
