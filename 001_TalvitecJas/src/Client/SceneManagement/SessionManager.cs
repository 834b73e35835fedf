/*
 * Holds one process-wide session id and a funnel counter. The id is a random GUID in base64 made
 * safe for URLs: 16 bytes give 24 characters ending in "==", which leaves 22 once the padding is
 * removed and '/' and '+' are swapped. FunnelId starts at 1 and rises by one with each
 * StartNextFunnel call.
 */
using System;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class SessionManager
    {
        public static readonly SessionManager Instance = new SessionManager();
        public readonly string SessionId;
        public int FunnelId { get; private set; }

        private SessionManager()
        {
            SessionId = Convert.ToBase64String(Guid.NewGuid().ToByteArray())
                .Replace("=", "")
                .Replace("/", "-")
                .Replace("+", "_");

            FunnelId = 1;
        }

        public void StartNextFunnel()
        {
            FunnelId++;
        }
    }
}
