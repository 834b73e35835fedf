/*
 * Reacts when a server character gains Dead. It detaches the character from its owning actor by
 * removing SpawnedCharacter, then creates a KillEvent entity in the events context. The event
 * carries the killer, the owner's actor id and the dead character's entity id.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character
{
    public class ServerOnCharacterBecomeDeadSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public ServerOnCharacterBecomeDeadSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AllOf(ServerMatcher.Character, ServerMatcher.Dead));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasCharacter && entity.hasDead;
        }

        protected override void Execute(List<ServerEntity> deadCharacters)
        {
            foreach (ServerEntity deadCharacter in deadCharacters)
            {
                CcgActorId characterOwnerId = deadCharacter.ownerId.Value;

                ServerEntity characterOwner = _contexts.server.GetEntityWithActor(characterOwnerId);

                // Checked first, so an owner that no longer has SpawnedCharacter does not cause a
                // failed removal.
                if (characterOwner.hasSpawnedCharacter)
                {
                    characterOwner.RemoveSpawnedCharacter();
                }

                // A Dead component with no killer credits the kill to CcgActorId.System.
                var killerId = deadCharacter.dead.killerId.GetOrElse(CcgActorId.System);
                CcgEntityId deadEntityIdentity = deadCharacter.entityIdentity.value;

                _contexts.events.CreateEntity()
                    .AddKillEvent(killerId, characterOwnerId, deadEntityIdentity);
            }
        }
    }
}
