/*
 * Copies the local player's input event onto that player's client entity each frame and makes sure
 * the entity always carries an Input component. Execute finds the player by actor id. If the input
 * group holds an UpdatePlayerInputEvent, it replaces Input with that event's fields. If no event
 * arrived and the entity still has no Input, a zeroed one is added, so between events the last
 * received input stays in place.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Client
{
    public class ClientApplyPlayerInputSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<InputEntity> _input;
        private readonly CcgActorId _playerActorId;

        public ClientApplyPlayerInputSystem(Contexts contexts, CcgActorId playerActorId)
        {
            _contexts = contexts;
            _playerActorId = playerActorId;
            _input = _contexts.input.GetGroup(InputMatcher.UpdatePlayerInputEvent);
        }

        public void Execute()
        {
            var playerEntity = _contexts.client.GetEntityWithActor(_playerActorId);

            if (_input.count > 0) {
                // GetSingleEntity expects at most one event entity in the group; a second one
                // would make it throw.
                var playerInput = _input.GetSingleEntity().updatePlayerInputEvent;
                playerEntity.ReplaceInput(
                    playerInput.Move,
                    playerInput.Look,
                    playerInput.Fire,
                    playerInput.Reload,
                    playerInput.SwitchTargetLockMode,
                    playerInput.NextTarget,
                    playerInput.PreviousTarget,
                    playerInput.Ability,
                    false);
            }

            // Делаем так, чтобы у чара всегда был инпут. Благодаря чему другие системы могут
            // всегда обратиться к инпуту без проверки на hasInput.
            if (!playerEntity.hasInput) {
                playerEntity.ReplaceInput(Vector2.zero, Vector2.zero, false, false, false, false, false, false, false);
            }
        }
    }
}
