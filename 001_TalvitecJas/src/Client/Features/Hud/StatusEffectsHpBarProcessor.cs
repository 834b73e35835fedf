/*
 * Syncs the status effect part of an HP bars widget with the spawned character of one actor, keyed
 * by that character's client entity id.
 */
using Entitas;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class StatusEffectsHpBarProcessor : IHpBarProcessor
    {
        private readonly Contexts _contexts;
        private readonly CcgActorId _actorId;

        public StatusEffectsHpBarProcessor(Contexts contexts, CcgActorId actorId)
        {
            _contexts = contexts;
            _actorId = actorId;
        }

        public void Execute(IGuiHpBarsWidget uiController)
        {
            // The actor entity is read without a null check, so the actor must exist in the server
            // context whenever Execute runs.
            ServerEntity playerEntity = _contexts.server.GetEntityWithActor(_actorId);

            if (!playerEntity.hasSpawnedCharacter)
            {
                return;
            }

            ClientEntity characterEntity = _contexts.client.GetEntityWithEntityIdentity(playerEntity.spawnedCharacter.CharacterId);
            if (characterEntity == null)
            {
                return;
            }

            // The character entity was found by this same id, so passing its own identity back
            // keeps the widget tied to the spawned character.
            uiController.StatusEffect.Sync(_contexts, characterEntity.entityIdentity.value);
        }
    }
}
