/*
 * Gives each client AI entity that has a view but no Sight a sight transform. The sight is a new
 * GameObject placed 5 units above the bot, facing the bot's forward, under one shared "AI Sights"
 * root. Because the group excludes Sight, adding it takes the bot out of the group, so each bot is
 * handled only once.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiClientAddSightSystem : IExecuteSystem
    {
        private const float GenericPivotHeight = 5f;

        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _bots;
        private readonly List<ClientEntity> _botsIter = new List<ClientEntity>();
        private GameObject _sightsRoot;
        private bool _sightsRootCreated;

        public AiClientAddSightSystem(Contexts contexts)
        {
            _contexts = contexts;
            // The NoneOf(Sight) filter is why a bot drops out of this group as soon as AddSight
            // runs.
            _bots = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.AiBehaviour, ClientMatcher.View).NoneOf(ClientMatcher.Sight));
        }

        public void Execute()
        {
            // Returns early so that the root object is only created once there is at least one
            // bot.
            if (_bots.count == 0) return;

            var sightRoot = GetSightRoot();

            // AddSight changes group membership during the loop, which is why the loop goes
            // through IterateOver with the _botsIter buffer instead of the live group.
            foreach (var bot in _bots.IterateOver(_botsIter, clearBefore: true))
            {
                var botTransform = ((MonoBehaviour) bot.view.Controller).transform;
                var position = botTransform.position + Vector3.up * GenericPivotHeight;
                var sightGameObject = new GameObject(GetSightName(bot));
                var sightTransform = sightGameObject.transform;
                sightTransform.parent = sightRoot.transform;
                sightTransform.position = position;
                // Looks at a point 2 units along the bot's forward at the same height, so the
                // sight starts level and aligned with the body.
                sightTransform.LookAt(position + botTransform.forward * 2f);

                bot.AddSight(sightTransform, true, false);
            }
        }

        /// <summary>
        /// Builds a debug name whose detail depends on the data available. It has only the entity
        /// id when there is no owner, adds the actor id when the owner's server entity or name is
        /// missing, and includes the player name when it is found.
        /// </summary>
        private string GetSightName(ClientEntity entity)
        {
            if (!entity.hasOwnerId) return $"AI Sight (entity_id={entity.entityIdentity.value})";

            var serverEntity = _contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (serverEntity == null || !serverEntity.hasPlayerName) return $"AI Sight (entity_id={entity.entityIdentity.value},actor_id={entity.ownerId.Value})";

            return "AI Sight ("
                   + $"entity_id={entity.entityIdentity.value},"
                   + $"actor_id={entity.ownerId.Value},"
                   + $"name={serverEntity.playerName.name})";
        }

        /// <summary>
        /// Creates the root lazily, once, and reuses it for every later sight.
        /// </summary>
        private GameObject GetSightRoot()
        {
            if (_sightsRootCreated) return _sightsRoot;

            _sightsRoot = new GameObject("AI Sights");
            _sightsRootCreated = true;
            return _sightsRoot;
        }
    }
}
