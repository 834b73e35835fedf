/*
 * Move behaviour for the leaper ability's aiming phase. Each tick it picks a target point, turns
 * the body and view toward it, and holds the character still. Once the aiming delay runs out, it
 * computes a jump toward the point and hands over to the LeaperJump behaviour. The handover stores
 * the leaper jump state, removes the input blocks and the aiming state, clears acceleration and
 * the speed cap, and sets the jump velocity and gravity. Only after all of that does it switch the
 * move behaviour kind.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class LeaperAimingMoveBehaviour : IPhysicsMoveBehaviour, IMetaDataSlave
    {
        /// <summary>
        /// Layers the aiming raycast can hit.
        /// </summary>
        private const int AimTargetLayerMask = 385;

        private static readonly ILog Log = LogManager.CreateLog<LeaperAimingMoveBehaviour>();
        private readonly ClientEntity _ability;
        /// <summary>
        /// Read once at construction, so the ability must already have its leaper component.
        /// </summary>
        private readonly LeaperAbilityComponent _settings;
        public PhysicsImmunityKind Immunity => PhysicsImmunityKind.Speed;

        /// <summary>
        /// Reused raycast buffer; hits beyond ten are dropped.
        /// </summary>
        private readonly RaycastHit[] _hits = new RaycastHit[10];

        public LeaperAimingMoveBehaviour(ClientEntity ability)
        {
            _ability = Ensure.NotNull(ability, nameof(ability));
            _settings = ability.leaperAbility;
        }

        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
        }

        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            // Aim runs on every tick, including the tick on which the jump starts.
            var jumpTargetPoint = Aim(contexts, entity, deltaTime);

            if (!Jump(entity, jumpTargetPoint, deltaTime))
            {
                // во время прицеливания не возвращаем никакую скорость, иначе считаем что прыгнули рассчитанной траекторией
                entity.ReplaceVelocity(Vector3.zero);
            }
        }

        private Vector3 Aim(Contexts contexts, ClientEntity character, float deltaTime)
        {
            var targetPoint = GetTargetPoint(contexts, character);

            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(targetPoint.x, character.position.value.y, targetPoint.z) - character.position.value);
            // The Slerp factor is turn speed times deltaTime. Speed 5 at 0.02 s gives 0.1,
            // covering a tenth of the remaining angle per tick, so turning slows as it closes in.
            Quaternion bodyRotation = Quaternion.Slerp(character.bodyRotation.value, targetRotation,
                _settings.turnSpeedBeforeJump.value * deltaTime);
            character.ReplaceBodyRotation(bodyRotation);

            // Without a view, only the entity rotation is updated and an error is logged.
            if (!character.hasView)
            {
                Log.Error(
                    $"Leaper character without view: {LogUtils.DumpSignificantEntity(contexts.client, character)}");

                return targetPoint;
            }

            ((MonoBehaviour)character.view.Controller).transform.rotation = bodyRotation;

            return targetPoint;
        }

        // возвращает true если прыгнули
        private bool Jump(ClientEntity character, Vector3 targetPoint, float deltaTime)
        {
            // When the delay is not positive, the stored value is left as it is. If CalcJumpParams
            // then fails, the next tick tries again right away.
            float delay = _ability.leaperAimingState.delay - deltaTime;
            if (delay > 0)
            {
                _ability.leaperAimingState.delay = delay;
                return false;
            }
            
            // The guideline target is cleared even if the parameter calculation below fails.
            if (character.hasLeaperGuidelineTarget)
            {
                character.RemoveLeaperGuidelineTarget();
            }
            
            if (!LeaperAbilitySharedLogic.CalcJumpParams(_settings, character, targetPoint, out Vector3 jumpVelocity, out float jumpGravity))
            {
                return false;
            }
            
            // Stores the character's pre-jump gravity, the new jump gravity, zero distance, and
            // the takeoff position used for the jump behaviour's distance tracking.
            _ability.ReplaceLeaperJumpState(
                character.gravity.Value,
                jumpGravity, 
                0, 
                character.position.value);

            // Removed without a has-check, so aiming must have added both input blocks.
            _ability.RemoveBlockMovementInputOf();
            _ability.RemoveBlockLookInputOf();

            if (_ability.hasLeaperAimingState)
            {
                _ability.RemoveLeaperAimingState();
            }

            // Acceleration and the lateral speed cap are removed so they do not alter the computed
            // jump velocity.
            if (character.hasAcceleration)
            {
                character.RemoveAcceleration();
            }

            if (character.hasMaxLateralSpeed)
            {
                character.RemoveMaxLateralSpeed();
            }

            character.ReplaceVelocity(jumpVelocity);
            character.ReplaceGravity(jumpGravity);
            // Switched last so the jump behaviour starts with velocity, gravity and state already
            // in place.
            character.ReplacePhysicsMoveBehaviour(PhysicsMoveBehaviourKind.LeaperJump);

            return true;
        }

        /// <summary>
        /// Sources in priority order. First, a guideline target, used once and removed. Second,
        /// when aiming at targets is disabled, a point jumpDistance ahead along the horizontal
        /// direction from camera to character. Third, the aim target entity's position. Last, the
        /// nearest valid raycast hit toward the aim point, falling back to the aim point itself.
        /// </summary>
        private Vector3 GetTargetPoint(Contexts contexts, ClientEntity character)
        {
            bool disableAimToTarget = _settings.disableAimToTarget.value;
            Vector3 characterPosition = character.position.value;

            if (character.hasLeaperGuidelineTarget)
            {
                var target = character.leaperGuidelineTarget.destinationPosition;
                character.RemoveLeaperGuidelineTarget();
                return target;
            }

            if (disableAimToTarget)
            {
                return characterPosition + (characterPosition - contexts.client.camera.Camera.Camera.transform.position)
                    .ToLateralNormalized() * _settings.jumpDistance.value;
            }

            if (character.hasAimTarget)
            {
                // An aim target id that no longer resolves, or that has no position, falls through
                // to the raycast.
                var aimTarget = contexts.client.GetEntityWithEntityIdentity(character.aimTarget.id);
                if (aimTarget != null && aimTarget.hasPosition)
                {
                    return aimTarget.position.value;
                }
            }

            // From here on, the ray starts at the sight transform rather than the character
            // position.
            characterPosition = character.sight.transform.position;
            Vector3 directionToAimPoint = character.aimPoint.value - characterPosition;
            
            int hitsCount = UnityEngine.Physics.RaycastNonAlloc(characterPosition, directionToAimPoint, _hits, directionToAimPoint.magnitude, AimTargetLayerMask);
            
            Vector3 approximateTargetPoint = character.aimPoint.value;
            var minDistance = float.MaxValue;
            
            CcgActorId playerActorId = contexts.client.localPlayer.Id;
            // обрабатываем начиная со второго по дистанции хита.
            // Первый хит должен всегда быть самым ближним к игроку и соответствовать реальному направлению стрельбы
            // В случае, если реальная траектория начинается возле target и сразу в него попадает, то из-за пути к прицелу
            // который может пролегать выше, чем target, сам target может не попадать в массив хитов.
            // В таком случае лучше всего прыгать прямо в направлении цели по y, не обращая внимания на его высоту над землей
            for (int i = 1; i < hitsCount; i++)
            {
                // Among hits after index 0, keeps the closest one not owned by the local player.
                if (_hits[i].distance < minDistance && IsCorrectTarget(_hits[i], playerActorId))
                {
                    minDistance = _hits[i].distance;
                    approximateTargetPoint = _hits[i].point;
                }
            }
            
            return approximateTargetPoint;
        }

        /// <summary>
        /// Hits on objects without a view controller, entity or owner count as valid. Only objects
        /// owned by the given player are rejected.
        /// </summary>
        private static bool IsCorrectTarget(RaycastHit target, CcgActorId playerActorId)
        {
            IViewController vc = target.transform.GetComponentInParent<IViewController>();
            if (vc == null || vc.Entity == null || !vc.Entity.hasOwnerId)
            {
                return true;
            }
            
            return vc.Entity.ownerId.Value != playerActorId;
        }
    }
}
