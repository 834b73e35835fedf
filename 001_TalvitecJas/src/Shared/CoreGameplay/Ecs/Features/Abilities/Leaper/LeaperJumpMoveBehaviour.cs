/*
 * Move behaviour for the leaper's flight after takeoff. Each tick it adds the lateral distance
 * moved since the last tick to the ability's leaper jump state, removes acceleration and the
 * lateral speed cap, and reapplies the jump gravity. It neither changes velocity nor ends the jump
 * itself.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class LeaperJumpMoveBehaviour : IPhysicsMoveBehaviour, IMetaDataSlave
    {
        private readonly ClientEntity _ability;

        private Vector3 _targetPoint;
        private float _delayBeforeJump;

        private float _savedLateralSpeed;
        private RaycastHit[] _hits;

        public LeaperJumpMoveBehaviour(ClientEntity ability)
        {
            _ability = Ensure.NotNull(ability, nameof(ability)); 
        }

        public PhysicsImmunityKind Immunity => PhysicsImmunityKind.Speed;

        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
            
        }
        public bool SnapToGround => false;
        public void Execute(Contexts contexts, ClientEntity character, InputComponent input, float deltaTime)
        {
            Vector3 pos = character.position.value;

            //считаем вспомогательные переменные
            var jumpState = _ability.leaperJumpState;
            // Distance is measured from lastPosition, which the aiming behaviour sets to the
            // takeoff position. These fields are changed directly on the component, not through
            // Replace.
            var movedDistance = Vector3Utils.ToLateral(pos - jumpState.lastPosition).magnitude;
            jumpState.moveDistance += movedDistance;
            jumpState.lastPosition = pos;

            //убираем ненужные скорости, которые побил бы новый вектор jumpSettings
            if (character.hasAcceleration)
            {
                character.RemoveAcceleration();
            }

            if (character.hasMaxLateralSpeed)
            {
                character.RemoveMaxLateralSpeed();
            }
            
            // Reapplied every tick, so gravity during the flight stays at the value chosen at
            // takeoff.
            character.ReplaceGravity(jumpState.gravity);
        }
    }
}
