/*
 * Behavior tree task that, on start, asks the bot manager for a bot. The request uses character
 * data from a preset prefab, a team derived from the union setting, the spawn point position and a
 * name. Its updates then wait for a server actor with that player name. If a behaviour id is set,
 * an AI controller built for it is attached to the client entity of the actor's spawned character.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialSpawnBotAction : TutorialEcsActionBase
    {
        [SerializeField]
        private Transform _spawnPoint;
        [SerializeField]
        private string _name;
        [SerializeField]
        private string _behaviour;
        [SerializeField] 
        private Union _union;
        [SerializeField] 
        private GameObject _preset;
		
        public override void OnStart()
        {
            base.OnStart();
            // The preset must carry a DropTeamMember, since the data is read from it without a
            // null check.
            var dropTeamMember = _preset.GetComponent<DropTeamMember>();

            var manager = contexts.serviceLocator.botManager.manager;
            // Union.Union maps to team A, and every other union value maps to team B.
            var team = (_union == Union.Union) ? Team.A : Team.B; 
            var characterData = dropTeamMember.GetData();

            manager.RequestNewBot(characterData, team, _spawnPoint.position, _name);
        }

        public override TaskStatus OnUpdate()
        {
            // Waits while the actor is missing. SingleOrDefault throws when two
            // actors share a name, so bot names must be unique.
            var playerEntity = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.PlayerName)).GetEntities()
                .SingleOrDefault(entity => entity.playerName.name == _name);

            if (playerEntity == null)
            {
                return TaskStatus.Running;
            }
            
            // Returns Failure rather than Running when the character's client entity is not found,
            // so this task does not wait for it.
            var succeeded = TryAddBehaviour(playerEntity);
            if (succeeded == false)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        private bool TryAddBehaviour(ServerEntity actor)
        {
            // With no behaviour configured, there is nothing to attach and the step succeeds.
            if (_behaviour.IsNullOrEmpty())
            {
                return true;
            }
            
            // Requires the actor to have a spawned character; its id is used to find the matching
            // client entity.
            var characterId = actor.spawnedCharacter.CharacterId;
            var localClient = contexts.client.GetEntityWithEntityIdentity(characterId);

            if (localClient == null)
            {
                return false;
            }

            var behaviourFactory = contexts.serviceLocator.aiBehaviourFactory.factory;
            IAiController controller = behaviourFactory.CreateController(_behaviour, localClient);
            // Entitas Add throws if the entity already has an AI behaviour component.
            localClient.AddAiBehaviour(controller);
            return true;
        }
    }
}
