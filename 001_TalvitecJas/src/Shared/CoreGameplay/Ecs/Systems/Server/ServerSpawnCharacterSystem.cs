/*
 * Handles SpawnRequest network messages by spawning a character from a chosen drop team slot.
 * Without a bot extension, the sending player's own actor spawns at the point number given in the
 * message. With a bot extension, the actor named by the extension spawns at the given position and
 * direction, and the sending player's actor id becomes the AI brain id. A request is refused with
 * a log entry if meta data is missing, if the actor still has a live character, or if the slot is
 * missing or blocked; the character itself is created through the base class's CreateCharacter.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    /// <summary>
    /// Spawns units on server.
    /// </summary>
    public class ServerSpawnCharacterSystem : ServerSpawnSystemBase<SpawnRequest>
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerSpawnCharacterSystem>();
        
        private readonly Contexts _contexts;
        
        
        public ServerSpawnCharacterSystem(
            Contexts contexts,
            JasGameConfig gameConfig,
            IEntityIdentityFactory entityIdentity,
            ISpawnPointResolver spawnPointResolver) : base(contexts, gameConfig, entityIdentity, spawnPointResolver)
        {
            _contexts = contexts;
        }


        protected override void Handle(PlayerId playerId, INetworkPeer peer, SpawnRequest message)
        {
            if (Contexts.meta.count == 0)
            {
                Log.Error($"Unexpected attempt to spawn character when meta data does not received yet (game_id={Contexts.server.game.id.Value})");
                return;
            }

            SrvActor actor;
            CcgActorId controllerActorId;
            Either<int, ResolvedSpawnPoint> spawnPoint;
            // This is set only in the bot extension branch, where a character is spawned for
            // another actor and the requesting player's actor id is passed as its AI brain id.
            bool isCharacter = false;
            
            if(!message.BotExtension.TryGet(out BotSpawnExtension extension))
            {
                actor = _contexts.GetPlayerActor(playerId);
                controllerActorId = actor.GetActorId();
                spawnPoint = Either<int, ResolvedSpawnPoint>.Left((int)message.PointNumber);
            }
            else
            {
                isCharacter = true;
                
                // The extension's ActorId is cast to int to build the CcgActorId, and that id is
                // used to look up the actor entity.
                controllerActorId = CcgActorId.ValueOf((int)extension.ActorId);
                actor = new SrvActor(Context.GetEntityWithActor(controllerActorId), _contexts);
                
                // A Right spawn point carries an explicit position and direction, converted with
                // ToUnity, instead of a point number.
                spawnPoint = Either<int, ResolvedSpawnPoint>.Right(new ResolvedSpawnPoint(
                    extension.SpawnPosition.ToUnity(),
                    extension.SpawnDirection.ToUnity()));
            }
            
            // A respawn is allowed when the previous character entity no longer exists or is
            // marked Dead.
            if (actor.Entity.hasSpawnedCharacter)
            {
                ServerEntity previousCharacter = Context.GetEntityWithEntityIdentity(actor.Entity.spawnedCharacter.CharacterId);
                if(previousCharacter != null && !previousCharacter.hasDead)
                {
                    Log.Error($"Player already has spawned not dead character ("+
                              $"player_id={playerId}," +
                              $"actor_id={controllerActorId}," +
                              $"character_id={actor.Entity.spawnedCharacter.CharacterId}," +
                              $"slot_number={message.SlotNumber})");
                    return;
                }
            }
            uint slotNumber = message.SlotNumber;
            // The slot is looked up on the drop team of the controlled actor, which may differ
            // from the sender's actor in the bot case.
            ServerEntity dropTeamMember = actor.GetDropTeamMember(Context, slotNumber);
            if (dropTeamMember == null)
            {
                Log.Error($"Drop team entry not found ("+
                          $"player_id={playerId}," +
                          $"actor_id={controllerActorId}," +
                          $"slot_number={message.SlotNumber})");
                return;
            }
            if (dropTeamMember.isDropTeamSlotBlocked)
            {
                Log.Warn($"Drop team entry is blocked ("+
                         $"player_id={playerId}," +
                         $"actor_id={controllerActorId}," +
                         $"slot_number={message.SlotNumber})");
                return;
            }

            // For a bot spawn, the requesting player's actor becomes the AI brain id. For a player
            // spawn, no brain id is passed.
            Maybe<CcgActorId> aiBrainIdOpt = isCharacter ? Maybe.Some(Contexts.GetPlayerActor(playerId).GetActorId()) : Maybe<CcgActorId>.None;
            
            var dropTeamMemberEntity = dropTeamMember.dropTeamMember;
            Either<string, SrvCharacter> characterSpawnResult = CreateCharacter(
                actor,
                dropTeamMemberEntity.character.id,
                dropTeamMemberEntity.character.level,
                dropTeamMemberEntity.character.perksLevels,
                Maybe.Some(dropTeamMember),
                spawnPoint,
                aiBrainIdOpt);
            // A failure is only logged. No reply goes back to the peer from this handler.
            if (characterSpawnResult.TryGetLeft(out string characterSpawnError))
            {
                Log.Error(characterSpawnError);
            }
        }
    }
}
