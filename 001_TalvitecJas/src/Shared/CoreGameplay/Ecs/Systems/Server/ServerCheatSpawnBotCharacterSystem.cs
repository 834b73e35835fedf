/*
 * Handles a cheat request to spawn one bot character on a chosen team. It creates a bot actor,
 * gives it an AI brain and creates the character through the shared spawn base. It then applies
 * the request's extras in order: behaviour with public replication, a position override, facing
 * toward the requester and weapons.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server
{
    public class ServerCheatSpawnBotCharacterSystem : ServerSpawnSystemBase<CheatSpawnBotRequest>
    {
        private readonly IActorsManager _actorsManager;
        private readonly IAiBrainResolver _aiBrainResolver;

        public ServerCheatSpawnBotCharacterSystem(Contexts contexts, JasGameConfig gameConfig,
            IActorsManager actorsManager, IAiBrainResolver aiBrainResolver,
            IEntityIdentityFactory entityIdentity)
            : base(contexts, gameConfig, entityIdentity, NullSpawnPointResolver.Instance)
        {
            _actorsManager = actorsManager;
            _aiBrainResolver = aiBrainResolver;
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer,
            CheatSpawnBotRequest request)
        {
            var botTeam = new Team(request.BotTeam);
            var botActor = _actorsManager.CreateBotActor(botTeam, Maybe<string>.None);

            // A null or empty name adds no PlayerName; the same test on request.Name also decides
            // the facing step below.
            if (!request.Name.IsNullOrEmpty())
                botActor.Entity.AddPlayerName(request.Name);

            CcgActorId aiBrain;

            // When the resolver offers no brain, the bot's own actor id becomes its brain, so the
            // bot is never left without one.
            if (_aiBrainResolver.ResolverAiBrain().TryGet(out var resolved))
                aiBrain = resolved;
            else
                aiBrain = botActor.GetActorId();

            botActor.Entity.AddAiBrain(aiBrain);

            // The same brain is handed to the character, and the spawn point is passed as Left(0),
            // not as a resolved point.
            var result = CreateCharacter(botActor, BlueprintId.ValueOf(request.Character.Id),
                request.Character.Level, DictionaryUtils.Empty<int, int>(),
                Maybe<ServerEntity>.None, Either<int, ResolvedSpawnPoint>.Left(0),
                Maybe.Some(aiBrain));

            // On failure the error is logged and no further steps run; this method does not remove
            // the bot actor made above.
            if (result.TryGetLeft(out var error))
            {
                Log.Error(error);
                return;
            }

            var character = result.GetRight();
            // The bot takes the default controller, as a bot spawned for its drop team takes its own.
            character.Entity.AddAiAssignBehaviour(Maybe<string>.None);
            character.Entity.AddReplication<AiAssignBehaviourComponent>(ReplicationKind.Public);

            // Runs after creation, so a requested position overrides where the character was
            // placed, and the facing below uses this final position.
            if (request.CharacterPosition.TryGet(out var position))
                character.Entity.ReplacePosition(position.ToUnity());

            // The console's bot (it has no name; the tutorial's named bots stand as its scenario
            // places them), when of another team, faces the character of the player who asked for
            // it, as a drop team's bot faces the other team from its spawn point: no spawn point
            // gives it a direction, a bot turns only as it moves, and its weapon fires along its body.
            var requester = Contexts.GetPlayerActor(playerId);
            if (request.Name.IsNullOrEmpty() && requester.Entity.team.value != botTeam
                && requester.TryGetSpawnedCharacter(out var target))
            {
                // Height is dropped so the bot faces along the ground: a difference of (3, 5, 4)
                // becomes (3, 0, 4) and normalizes to (0.6, 0, 0.8).
                var toTarget = target.Entity.position.value - character.Entity.position.value;
                character.Entity.ReplaceDirection(new Vector3(toTarget.x, 0f, toTarget.z).normalized);
            }

            // Weapons are optional; a null or empty list ends handling with the character already
            // set up.
            if (request.CharacterWeapon == null || request.CharacterWeapon.Count <= 0)
                return;

            foreach (var characterWeapon in request.CharacterWeapon)
            {
                var weaponId = BlueprintId.ValueOf(characterWeapon.Id);
                
                // Each entry becomes its own spawn request against the new character's id, with
                // its slot cast to int and an empty dictionary.
                WeaponSpawnRequest.RequestWeaponSpawn(Contexts,
                    character.GetId(), SlotNumber.ValueOf((int) characterWeapon.Slot),
                    weaponId, characterWeapon.Level, new Dictionary<int, int>());
            }
        }
    }
}
