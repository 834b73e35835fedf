/*
 * Scenario step that asks the server to spawn a character for the actor in a given drop slot, at a
 * spawn point. Init records the actor's current character and schedules a SpawnRequest RPC whose
 * bot extension carries the position and facing. Execute polls until a new character is replicated
 * to the client with a view. A first spawn gets a ScenarioAiController; a replacement only has its
 * id stored on the scenario.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioSpawnCharacterProcess: ScenarioProcess, IMoveScenario
    {
        public uint dropTeamSlotNumber;
        public Transform spawnPoint;

        /// <summary>
        /// Unity object truthiness: this falls back to this component's own transform when
        /// spawnPoint is unassigned or destroyed.
        /// </summary>
        public Transform Destination =>
            (spawnPoint) ? spawnPoint : transform;

        /// <summary>
        /// Records the character the actor had when Init ran, so Execute can tell a first spawn
        /// from a replacement.
        /// </summary>
        private Maybe<CcgEntityId> _characterBeforeSpawn;

        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            var server = contexts.server.GetEntityWithActor(actorId);
            _characterBeforeSpawn = server.hasSpawnedCharacter ? Maybe.Some(server.spawnedCharacter.CharacterId) : Maybe<CcgEntityId>.None;
            
            var botSpawnExtension = BotSpawnExtension.Get();
            botSpawnExtension.ActorId = (uint) actorId.Value;
            botSpawnExtension.SpawnPosition = Destination.position.ToNet();
            botSpawnExtension.SpawnDirection = Destination.forward.ToNet();
            
            var request = SpawnRequest.Get();
            request.SlotNumber = dropTeamSlotNumber;
            request.BotExtension = Maybe.Some(botSpawnExtension);
            contexts.ScheduleRpcCall(request);
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            var server = contexts.server.GetEntityWithActor(actorId);
            if (!server.hasSpawnedCharacter)
            {
                return ScenarioProcessResolution.Continue;
            }

            var characterId = server.spawnedCharacter.CharacterId;
            var client = contexts.client.GetEntityWithEntityIdentity(characterId);
            // Keep waiting while the character has no client entity or its view has not been
            // created.
            if (client is not { hasView: true })
            {
                return ScenarioProcessResolution.Continue;
            }

            // No prior character: store the id, then build the AI controller and attach it as the
            // character's AI behaviour.
            if (!_characterBeforeSpawn.TryGet(out var previousCharacterId))
            {
                scenario.spawnedCharacterId = Maybe.Some<CcgEntityId>(characterId);
                var aiController = new ScenarioAiController(scenario);
                aiController.InitializeAi(contexts, client, BundleSnapshot.Empty, Maybe<IResourceHolder>.None);
                client.AddAiBehaviour(aiController);
                return ScenarioProcessResolution.Finished;
            }

            // The same id as before means the requested character has not arrived yet.
            if (characterId == previousCharacterId)
            {
                return ScenarioProcessResolution.Continue;
            }
            
            // A replacement character only has its id recorded; no AI controller is added here.
            scenario.spawnedCharacterId = Maybe.Some<CcgEntityId>(characterId);
            return ScenarioProcessResolution.Finished;
        }
    }
}
