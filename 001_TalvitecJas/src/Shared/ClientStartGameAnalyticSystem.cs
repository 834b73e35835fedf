/*
 * Sends one player_battle_start event once the server context reports GameTime and the local
 * player's actor exists. Before sending, it stores three values in GameRoomInfo: the rounded time
 * to end, the number of bots on team A or B, and the player's team. The in-battle and finish
 * analytics read these values later.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared
{
    public class ClientStartGameAnalyticSystem : ReactiveSystem<ServerEntity>
    {
        private readonly IAnalyticsClient _analyticsClient;
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _botActors;
        private bool _sent;

        public ClientStartGameAnalyticSystem(Contexts contexts, IAnalyticsClient analyticsClient)
            : base(contexts.server)
        {
            _contexts = contexts;
            _analyticsClient = analyticsClient;
            _botActors = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.Bot));
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context) =>
            context.CreateCollector(ServerMatcher.GameTime.Added());

        /// <summary>
        /// Every collected entity is accepted; the _sent flag in CheckAnalyticStartGame limits the
        /// event to one.
        /// </summary>
        protected override bool Filter(ServerEntity entity) => true;

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (var entity in entities) CheckAnalyticStartGame(entity);
        }

        private void CheckAnalyticStartGame(ServerEntity gameTimeEntity)
        {
            if (_sent) 
                return;

            ClientContext client = _contexts.client;
            if (!client.hasLocalPlayer)
                return;
            CcgActorId actorId = client.localPlayer.Id;

            ServerContext server = _contexts.server;
            // These two values are written before the actor check. An attempt that finds no actor
            // still updates them, and a later trigger overwrites them.
            GameRoomInfo.TimeToEndAfterJoin = Mathf.RoundToInt(gameTimeEntity.gameTime.TimeToEnd);
            // Only bots assigned to team A or B are counted. Bots without a team, or on another
            // team, are left out.
            GameRoomInfo.StartBotCount = _botActors.AsEnumerable().Count(x => x.hasTeam && (x.team.value == Team.A || x.team.value == Team.B));
            ServerEntity playerActor = server.GetEntityWithActor(actorId);
            if (playerActor == null)
                return;
            
            // An actor without a team component is recorded as Team.None.
            GameRoomInfo.Team = playerActor.hasTeam ? playerActor.team.value : Team.None;
            
            SendAnalytic();
            
            // Set only after sending, so an attempt that returned early is retried on the next
            // GameTime trigger.
            _sent = true;
        }

        private void SendAnalytic()
        {
            _analyticsClient.CreateEvent("player_battle_start")
                .Set("battle_id", GameRoomInfo.RoomId)
                .Set("time_to_end_after_join", GameRoomInfo.TimeToEndAfterJoin)
                .Set("faction", GameRoomInfo.DropTeam.Faction.Name)
                .Set("team", GameRoomInfo.Team.ToShortString())
                .Set("bot_amount", GameRoomInfo.StartBotCount)
                .Set("map", GameRoomInfo.SceneName)
                .AddMmSquadInfo()
                .Complete();
        }
    }
}
