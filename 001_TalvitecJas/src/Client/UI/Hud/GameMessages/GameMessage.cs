/*
 * Wraps one HUD message's model container. Its constructor registers a "completeEvent" flag and a
 * "message" text in that container, then fires the container's "animation" event. The processors
 * poll Completed to decide when to drop the message.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
namespace Talvitec.Jas.Client.UI.Hud.GameMessages
{
    public class GameMessage
    {
        public ModelsComponentContainer ComponentContainer { get; }
        public uint ID { get; }
        /// <summary>
        /// Read live from the "completeEvent" flag each time; nothing in this class sets it.
        /// </summary>
        public bool Completed => _completeComponent.Value.Value;
        private readonly ModelComponentBool _completeComponent;

        public GameMessage(uint id, string message, ModelsComponentContainer model)
        {
            ID = id;
            ComponentContainer = model;
            _completeComponent = model.RegistryComponent("completeEvent", new ModelComponentBool());
            var messageComponent = model.RegistryComponent("message", new ModelComponentText());
            messageComponent.Text.Value = message;
            var animationEvent = model.Registry<ModelComponentEvent<GameEventArgs>>("animation");
            // Fired in the constructor, so the animation event goes out before any processor adds
            // the container to a dictionary model.
            animationEvent.OnEvent.Dispatch(this, null);
        }
    }
}
