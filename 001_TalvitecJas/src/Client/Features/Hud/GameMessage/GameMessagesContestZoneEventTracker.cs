/*
 * Announces the local team's contest zone result when the zone moves from Contest to Ending. It
 * remembers the last seen zone state and acts only on a change. The local team's result from
 * GetMatchResultForTeam picks both the text and the message prefab. Nothing runs until the zone
 * state, its score and a local player with a team all exist.
 */
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessagesContestZoneEventTracker : IGameMessageEventTracker
    {
        private readonly Contexts _contexts;
        private readonly ILocalizationManager _localization;

        /// <summary>
        /// Starts at the enum's default value and is updated only after every early check passes.
        /// State changes that occur while the score or the local team is missing are therefore not
        /// recorded.
        /// </summary>
        private ContestZoneStateComponent.ZoneState _previousState;

        public GameMessagesContestZoneEventTracker(Contexts contexts, ILocalizationManager localization)
        {
            _contexts = contexts;
            _localization = localization;
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            if (_contexts.server.hasContestZoneState == false)
            {
                return;
            }

            if (_contexts.server.contestZoneStateEntity.hasContestZoneScore == false)
            {
                return;
            }
            
            var localPlayerEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (localPlayerEntity is null || false == localPlayerEntity.hasTeam)
            {
                return;
            }
                
            var localPlayerTeam = localPlayerEntity.team.value;

            var contestZoneStateEntity = _contexts.server.contestZoneStateEntity;
            var currentState = contestZoneStateEntity.contestZoneState.State;

            if (currentState == _previousState)
            {
                return;
            }

            // Only this one transition produces a message; Activating to Contest, for example,
            // just updates _previousState.
            if (_previousState == ContestZoneStateComponent.ZoneState.Contest &&
                currentState == ContestZoneStateComponent.ZoneState.Ending)
            {
                var score = contestZoneStateEntity.contestZoneScore;
                // Win, Draw and Lose each map to a key and a prefab; any other result throws
                // ArgumentOutOfRangeException.
                var message = score.GetMatchResultForTeam(localPlayerTeam) switch
                {
                    ContestZoneScoreComponent.MatchResult.Win => "contest_zone_message_win",
                    ContestZoneScoreComponent.MatchResult.Draw => "contest_zone_message_draw",
                    ContestZoneScoreComponent.MatchResult.Lose => "contest_zone_message_lose",
                    _ => throw new System.ArgumentOutOfRangeException()
                };
                var type = score.GetMatchResultForTeam(localPlayerTeam) switch
                {
                    ContestZoneScoreComponent.MatchResult.Win => UnionMessageType2.PathToPrefab,
                    ContestZoneScoreComponent.MatchResult.Draw => MessageType1.PathToPrefab,
                    ContestZoneScoreComponent.MatchResult.Lose => EnemyMessageType2.PathToPrefab,
                    _ => throw new System.ArgumentOutOfRangeException()
                };
                messagesScreen.GameMessages.ImportantMessages.Add(_localization.GetTranslate(message), type);
            }

            _previousState = currentState;
        }
    }
}
