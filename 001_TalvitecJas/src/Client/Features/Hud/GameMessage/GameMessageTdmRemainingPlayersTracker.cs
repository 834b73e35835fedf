/*
 * In team deathmatch only, announces when a player team is down to one unit or to none, showing
 * each message at most once per tracker instance. Each call recounts mechs for every player team
 * from entities that carry an actor, a mech count and a team. It then picks a localization key per
 * team relative to the local team and posts it as an important message.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public sealed class GameMessageTdmRemainingPlayersTracker : IGameMessageEventTracker
    {
        private readonly ILocalizationManager _localization;
        private readonly IGroup<ServerEntity> _players;
        private readonly Contexts _contexts;

        private readonly HashSet<string> _sendMessages = new HashSet<string>();
        private readonly Dictionary<Team, int> _charactersCount = new Dictionary<Team, int>();
        private int _totalMechs;

        public GameMessageTdmRemainingPlayersTracker(Contexts contexts, ILocalizationManager localization)
        {
            _contexts = contexts;
            _localization = localization;
            _players = contexts.server.GetGroup(
                ServerMatcher.AllOf(
                    ServerMatcher.Actor,
                    ServerMatcher.MechCount,
                    ServerMatcher.Team));
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            if (_contexts.server.hasGame == false)
            {
                return;
            }

            if (_contexts.server.game.gameMode != GameMode.TeamDeathMatch)
            {
                return;
            }

            var localPlayerActor = _contexts.client.localPlayer.Id;

            var localPlayerTeam = _contexts.server
                .GetEntityWithActor(localPlayerActor)
                .team.value;

            UpdateCharactersCount();
            // With no mechs counted, every team would read 0 and trigger elimination messages for
            // both sides, so the tracker waits until counts exist.
            if (_totalMechs == 0)
            {
                return;
            }

            foreach (var (team, remainingMechsCount) in _charactersCount)
            {
                // Example: a local team holding 1 mech and another team holding 3 gives
                // tdm_last_unit_left_in_your_team and an empty key. Counts of 2 or more map to the
                // empty key, which TrySpawnMessage ignores.
                var locKey = remainingMechsCount switch
                {
                    0 when team == localPlayerTeam => "tdm_enemy_team_has_more_eliminations",
                    0 when team != localPlayerTeam => "tdm_your_team_has_more_eliminations",

                    1 when team == localPlayerTeam => "tdm_last_unit_left_in_your_team",
                    1 when team != localPlayerTeam => "tdm_last_unit_left_in_enemy_team",

                    _ => string.Empty
                };

                TrySpawnMessage(messagesScreen, locKey);
            }
        }

        private void UpdateCharactersCount()
        {
            _charactersCount.Clear();
            _totalMechs = 0;

            foreach (var entity in _players)
            {
                var team = entity.team.value;
                if (team.IsPlayerTeam() == false)
                {
                    continue;
                }

                // A team may have several player entities, so counts are summed; TryAdd seeds 0
                // only on the first entity seen for that team.
                _charactersCount.TryAdd(team, 0);

                var mechCount = entity.mechCount.value;
                _charactersCount[team] += mechCount;

                _totalMechs += mechCount;
            }
        }

        private void TrySpawnMessage(GuiControllerGameMessagesScreen messagesScreen, string locKey)
        {
            // Keys stay in _sendMessages for the tracker's lifetime, so a key shown once is never
            // shown again, even if the count rises and falls back.
            if (locKey.IsNullOrEmpty())
            {
                return;
            }

            // Чтобы не спамить.
            if (_sendMessages.Add(locKey) == false)
            {
                return;
            }

            var message = _localization.GetTranslate(locKey);
            messagesScreen.GameMessages.ImportantMessages.Add(message, ImportantMessageNoFormatting.PathToPrefab);
        }
    }
}
