/*
 * Announces boss damage rewards, picking the wording and prefab by whether the rewarded team is
 * the local player's team.
 */
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class BossDamageRewardEventTracker : BaseEntityEventTracker
    {
        public BossDamageRewardEventTracker(Contexts contexts, ILocalizationManager localization) : base(contexts, localization,
            EventsMatcher.BossDamagedRewardEvent)
        {
        }

        protected override Message GetMessage(EventsEntity eventsEntity)
        {
            var localTeam = Contexts.server.GetEntityWithActor(Contexts.client.localPlayer.Id).team.value;
            var team = eventsEntity.bossDamagedRewardEvent.team;
            // Any team that differs from the local player's gets the enemy wording and prefab.
            if (localTeam != team)
            {
                return new Message("boss_damage_reward_by_enemy_team", GuiMap.GameMessages.EnemyMessageType2.PathToPrefab);
            }
            else
            {
                return new Message("boss_damage_reward_by_your_team", GuiMap.GameMessages.UnionMessageType2.PathToPrefab);
            }
        }

        /// <summary>
        /// Checked before GetMessage for each event. GetMessage reads the player actor's team with
        /// no check of its own, so this guard is what keeps a missing actor or a teamless actor
        /// from reaching it.
        /// </summary>
        protected override bool IsValid(EventsEntity eventsEntity)
        {
            var playerActor = Contexts.server.GetEntityWithActor(Contexts.client.localPlayer.Id);
            return playerActor != null && playerActor.hasTeam;
        }
    }
}
