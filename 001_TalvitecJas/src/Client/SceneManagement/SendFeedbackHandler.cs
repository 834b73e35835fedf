/*
 * Opens the player's mail client with a feedback draft to a fixed address. Init subscribes to a
 * click event whose handler sends an empty-bodied mail, and Uninit removes that handler, so Init
 * has to come first. The public static SendEmail(string) can also be called without an instance to
 * prefill the body.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class SendFeedbackHandler
    {
        /// <summary>
        /// Recipient of every feedback mail sent from this class.
        /// </summary>
        private const string FeedbackEmail = "feedback@studio.example";

        private IGameEvent<GameEventArgs> _event;

        public void Init(IGameEvent<GameEventArgs> clickFeedbackEvent)
        {
            _event = clickFeedbackEvent;
            _event.AddSubscription(HandleClickFeedBack);
        }

        private static void HandleClickFeedBack(object sender, GameEventArgs args)
        {
            SendEmail();
        }

        public void Uninit()
        {
            _event.RemoveSubscription(HandleClickFeedBack);
        }
        
        private static void SendEmail()
        {
            SendEmail(string.Empty);
        }

        public static void SendEmail(string text)
        {
            var subject = UrlUtils.EscapeURL("Feedback");
            // Null or empty text gives an empty body; anything else is escaped for the mailto
            // query.
            var body = string.IsNullOrEmpty(text) ? string.Empty : UrlUtils.EscapeURL(text);
            
            Application.OpenURL($"mailto:{FeedbackEmail}?subject={subject}&body={body}");
        }
    }
}
