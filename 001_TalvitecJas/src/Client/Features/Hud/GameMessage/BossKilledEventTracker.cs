/*
 * Turns boss-defeated events into a HUD message telling the local player whether their own team or
 * the enemy team made the kill. IsValid requires that the killer and the local player both have
 * entities with a team. GetMessage reads those teams without further checks and also writes the
 * killer's team into GameRoomInfo.Poi.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Extensions;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class BossKilledEventTracker : BaseEntityEventTracker
    {
        public BossKilledEventTracker(Contexts contexts, ILocalizationManager localization) : base(contexts, localization, EventsMatcher.BossDefeatedEvent)
        {
        }

        [CanBeNull]
        protected override Message GetMessage(EventsEntity eventsEntity)
        {
            var localPlayerEntity = Contexts.server.GetEntityWithActor(Contexts.client.localPlayer.Id);
            var killerEntity = Contexts.server.GetEntityWithActor(eventsEntity.bossDefeatedEvent.killerActor);
            var localPlayerTeam = localPlayerEntity.team.value;
            var killerTeam = killerEntity.team.value;
            GameRoomInfo.Poi = killerTeam;

            // Teams are compared directly; any killer team other than the local player's gets the
            // enemy message in the block below.
            if (localPlayerTeam == killerTeam)
            {
                return new Message("boss_defeated_by_your_team", UnionMessageType2.PathToPrefab);
            }
            {
                return new Message("boss_defeated_by_enemy_team", EnemyMessageType2.PathToPrefab);
            }
        }

        protected override bool IsValid(EventsEntity eventsEntity)
        {
            var killerEntity = Contexts.server.GetEntityWithActor(eventsEntity.bossDefeatedEvent.killerActor);
            // A missing entity or a missing team component on either actor makes the event
            // invalid.
            if (killerEntity == null || !killerEntity.hasTeam)
            {
                return false;
            }
            var localPlayerEntity = Contexts.server.GetEntityWithActor(Contexts.client.localPlayer.Id);
            if (localPlayerEntity == null || !localPlayerEntity.hasTeam)
            {
                return false;
            }
            return true;
        }
    }
}
