/*
 * Runs on the first GameTime component added to a server entity. It kills each non-system actor's
 * spawned character and marks that character's descendants for destruction. Once _gameStarted is
 * set, Filter rejects everything, so the clear runs at most once per system instance.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class ServerClearOnStartGameSystem : ReactiveSystem<ServerEntity>
    {
        private readonly ServerContext _context;
        private bool _gameStarted;

        public ServerClearOnStartGameSystem(Contexts contexts) : base(contexts.server)
        {
            _context = contexts.server;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(
                ServerMatcher.GameTime.Added()
            );
        }

        protected override bool Filter(ServerEntity entity)
        {
            return !_gameStarted;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            KillCharacters();

            _gameStarted = true;
        }

        private void KillCharacters()
        {
            foreach (var actor in _context.GetGroup(ServerMatcher.Actor))
            {
                // The system actor is skipped even if it has a spawned character.
                if (actor.actor.ActorId == CcgActorId.System)
                {
                    continue;
                }

                if (!actor.hasSpawnedCharacter)
                {
                    continue;
                }

                // The character is killed first, then the actor's SpawnedCharacter link is
                // removed, then the character's child entities are marked.
                var character = _context.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
                KillUtils.KillViaSystem(character);
                actor.RemoveSpawnedCharacter();
                RemoveChildren(character);
            }
        }

        private void RemoveChildren(ServerEntity parent)
        {
            // Depth-first: grandchildren are marked before their parent. The character itself is
            // killed above and is not marked here.
            var children = _context.GetEntitiesWithParent(parent.entityIdentity.value);
            foreach (var e in children)
            {
                RemoveChildren(e);
                // Replace adds Destroy when it is missing and overwrites it otherwise, with a
                // value of 0.
                e.ReplaceDestroy(0);
            }
        }
    }
}
