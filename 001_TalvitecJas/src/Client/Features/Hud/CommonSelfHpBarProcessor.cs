/*
 * Hp bar processor for the local player's own character. TryShowHpBar resolves the player's actor
 * entity to its spawned character on both the server and client side. It then asks the subclass
 * whether to show the bar and, if so, has the subclass draw it. Returning false makes the base
 * class call CloseHpBar.
 */
using Talvitec.Jas.Shared.CoreGameplay;

namespace Talvitec.Jas.Client.Features.Hud
{
    public abstract class CommonSelfHpBarProcessor : CommonHpBarProcessor
    {
        private readonly CcgActorId _playerActorId;

        protected CommonSelfHpBarProcessor(Contexts contexts, CcgActorId playerActorId) : base(contexts)
        {
            _playerActorId = playerActorId;
        }

        protected override bool TryShowHpBar()
        {
            if (NeedShowHpBar(out ClientEntity clientPlayerCharacterEntity, out ServerEntity serverPlayerCharacterEntity))
            {
                ShowHpBar(clientPlayerCharacterEntity, serverPlayerCharacterEntity);
                return true;
            }

            return false;
        }

        protected abstract void ShowHpBar(
            ClientEntity clientPlayerCharacterEntity, ServerEntity serverPlayerCharacterEntity);

        private bool NeedShowHpBar(out ClientEntity clientPlayerCharacter, out ServerEntity serverPlayerCharacter)
        {
            // Each missing link (no actor entity, no spawned character, no client or server
            // character entity) returns false with both outs set to null.
            var playerServerEntity = Contexts.server.GetEntityWithActor(_playerActorId);
            if (playerServerEntity == null)
            {
                clientPlayerCharacter = null;
                serverPlayerCharacter = null;
                return false;
            }

            if (!playerServerEntity.hasSpawnedCharacter)
            {
                clientPlayerCharacter = null;
                serverPlayerCharacter = null;
                return false;
            }

            clientPlayerCharacter =
                Contexts.client.GetEntityWithEntityIdentity(playerServerEntity.spawnedCharacter.CharacterId);
            if (clientPlayerCharacter == null)
            {
                clientPlayerCharacter = null;
                serverPlayerCharacter = null;
                return false;
            }

            serverPlayerCharacter =
                Contexts.server.GetEntityWithEntityIdentity(playerServerEntity.spawnedCharacter.CharacterId);
            if (serverPlayerCharacter == null)
            {
                clientPlayerCharacter = null;
                serverPlayerCharacter = null;
                return false;
            }

            // Only when both character entities exist does the subclass rule decide.
            return NeedShowHpBar(clientPlayerCharacter, serverPlayerCharacter);
        }

        protected abstract bool NeedShowHpBar(ClientEntity clientCharacterEntity, ServerEntity serverCharacterEntity);
    }
}
