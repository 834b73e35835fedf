/*
 * Server handler for the CheatEndZocRound message. It ends the current round early in favour of
 * the team the message names. Messages are ignored unless the zone state and game exist and the
 * zone is in Contest. In that case it writes maxScore for the named team and zeroes the zone's
 * stored switch time.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    public class ContestZoneCheatServerSystem
        : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, CheatEndZocRound>
    {
        private readonly Contexts _contexts;

        public ContestZoneCheatServerSystem(Contexts contexts)
            : base(contexts)
        {
            _contexts = contexts;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, CheatEndZocRound message)
        {
            if (!_contexts.server.hasContestZoneState || !_contexts.server.hasGame)
            {
                return;
            }

            var zoneState = _contexts.server.contestZoneState;
            var settings = _contexts.meta.contestZoneSettings.Data;
            var score = _contexts.server.contestZoneStateEntity.contestZoneScore;
            
            if (zoneState.State != ContestZoneStateComponent.ZoneState.Contest)
            {
                return;
            }
            
            // The indexer adds the team key if it is missing; the other team's score is left
            // untouched.
            score.score[new Team(message.WinnerTeam)] = (int)settings.maxScore;
            zoneState.stateSwitchTime.value = 0f;
        }
    }
}
