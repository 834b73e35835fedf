/*
 * Reacts to a SpawnedCharacter component being added on server entities. It looks up the spawned
 * character entity by its entity id and stores that id with the character's own id as
 * LastSpawnedCharacter, replacing any earlier value. If no entity has that id, it logs an error
 * with a dump of the actor and skips it.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server {
    public sealed class ServerPreviousCharacterSaveSystem : ReactiveSystem<ServerEntity> {
        private static readonly ILog Log = LogManager.CreateLog<ServerPreviousCharacterSaveSystem>();
        private readonly Contexts _contexts;

        public ServerPreviousCharacterSaveSystem(Contexts contexts) : base(contexts.server) {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context) {
            return context.CreateCollector(ServerMatcher.SpawnedCharacter.Added());
        }

        /// <summary>
        /// Re-checks the component because it may have been removed between collection and
        /// execution.
        /// </summary>
        protected override bool Filter(ServerEntity entity) {
            return entity.hasSpawnedCharacter;
        }

        protected override void Execute(System.Collections.Generic.List<ServerEntity> entities) {
            foreach (var actor in entities) {
                var characterEntityId = actor.spawnedCharacter.CharacterId;
                var characterEntity = _contexts.server.GetEntityWithEntityIdentity(characterEntityId);
                if (characterEntity == null) {
                    Log.Error("Actor spawned character not found: " + _contexts.server.DumpSignificantEntity(actor));
                    continue;
                }

                // Replace rather than Add, since an actor that spawns again already has
                // LastSpawnedCharacter from its previous character.
                actor.ReplaceLastSpawnedCharacter(characterEntityId, characterEntity.character.id);
            }
        }
    }
}
