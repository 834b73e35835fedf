/*
 * Extension helpers on Contexts and ServerEntity for the game state and player labels.
 * ChangeGameState updates the server game state and creates the matching enter and exit event
 * entities in the same call. IsBattleState reads that state, and GetName and GetLastCharacter
 * derive per-entity values with fallbacks.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public static class GameUtils
    {
        public static bool IsBattleState(this Contexts contexts)
        {
            var entity = contexts.server.gameEntity;
            return entity != null && entity.hasGameState && entity.gameState.state == GameStates.Battle;
        }

        /// <summary>
        /// Requires an existing game entity. With no state yet, it adds one and emits only an enter
        /// event; setting the current state again emits nothing. Example: Battle to EndBattle
        /// creates one event entity carrying both EnterGameState(EndBattle) and
        /// ExitGameState(Battle).
        /// </summary>
        public static void ChangeGameState(this Contexts contexts, GameStates state)
        {
            var entity = contexts.server.gameEntity;
            if (entity.hasGameState)
            {
                if (entity.gameState.state != state)
                {
                    var @event = contexts.events.CreateEntity();
                    @event.AddEnterGameState(state);
                    @event.AddExitGameState(entity.gameState.state);
                    entity.ReplaceGameState(state);
                }
            }
            else
            {
                entity.AddGameState(state);
                contexts.events.CreateEntity().AddEnterGameState(state);
            }
        }

        /// <summary>
        /// Uses the entity's own player name first, then the owner actor's. It returns "NPC" when
        /// there is no owner id, no such actor, or an actor without a name.
        /// </summary>
        public static string GetName(this ServerEntity entity, Contexts contexts)
        {
            if (entity.hasPlayerName)
            {
                return entity.playerName.name;
            }

            if (!entity.hasOwnerId)
            {
                return "NPC";
            }

            var owner = contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (owner == null)
            {
                return "NPC";
            }

            if (!owner.hasPlayerName)
            {
                return "NPC";
            }

            return owner.playerName.name;
        }

        /// <summary>
        /// Returns the last spawned character's blueprint, or the Brawler constant when none has
        /// been recorded.
        /// </summary>
        public static Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId GetLastCharacter(this ServerEntity entity, Contexts contexts)
        {
            if (entity.hasLastSpawnedCharacter)
            {
                return entity.lastSpawnedCharacter.characterMetaId;
            }
            return Talvitec.Jas.Shared.Model.MetaGame.CharacterConsts.Brawler;
        }
    }
}
