/*
 * On each JoinResponse passed to Handle, finds every PredefinedBotViewController in the loaded
 * scene and asks the bot manager for one bot per controller. The bot uses the controller's
 * DropTeamMember data, team and current position. Controllers without a DropTeamMember component
 * are skipped. Those whose character cannot be read, or is null, are logged as errors and skipped.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientSpawnPredefinedBotsSystem: NetworkMessageHandlerBase<ClientContext, ClientEntity, JoinResponse>
    {
        private readonly IBotManager _botManager;

        public ClientSpawnPredefinedBotsSystem(Contexts contexts, IBotManager botManager) : base(contexts)
        {
            _botManager = botManager;
        }

        protected override void Handle(JoinResponse message)
        {
            // The search covers every active object of this type in the scene. It runs again for
            // every JoinResponse handled.
            var controllers = Object.FindObjectsOfType<PredefinedBotViewController>();
            foreach (var controller in controllers)
            {
                var dropTeam = controller.GetComponent<DropTeamMember>();
                if (dropTeam == null)
                {
                    continue;
                }
                
                bool hasCharacter;
                try
                {
                    // Any exception while reading the character is treated the same as a missing
                    // character.
                    hasCharacter = dropTeam.character != null;
                }
                catch 
                {
                    hasCharacter = false;
                }

                if (!hasCharacter)
                {
                    LogCompanion.Error(Log, "Predefined bot without character was found: " + controller.name);
                    continue;
                }
                
                // The bot spawns at the controller's world position at the moment the response is
                // handled. The last argument is always an empty string.
                _botManager.RequestNewBot(dropTeam.GetData(), new Team(controller.team),
                    controller.transform.position, "");
            }
        }
    }
}
