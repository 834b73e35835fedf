/*
 * Unity component that defines the leaper ability. It holds inspector-edited settings and binds
 * the ability to LeaperAbilityBehavior. EnrichMetaData copies the settings into a
 * LeaperAbilityComponent on the metadata entity and reports that component type. The AoE VFX is
 * stored as the name of the selected view variant. OnDrawGizmos draws the collision and area radii
 * as translucent spheres so designers can size them.
 */
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using MessagePack;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class LeaperAbilityDescription : UnityAbilityBase, IAbilitySerializationV2
    {
        public override AbilityId AbilityId => Abilities.Leaper;

        public override IAbilityBehaviour Behaviour => LeaperAbilityBehavior.Instance;

        public override
            Maybe<IAbilityAssetFactory> AssetFactory => Maybe<IAbilityAssetFactory>.None;

        public override IAbilitySettings AbilitySettings => DummyAbilitySettings;

        [Header("Before Jump Settings")]
        public float delayBeforeJump;
        public float turnSpeedBeforeJump;
        public bool disableAimToTarget;

        /// <summary>
        /// Duration of the input block applied after landing; zero or less disables it.
        /// </summary>
        [Header("After Jump Settings")]
        public float blockInputTimeAfterJump = 1;

        [Header("Damage Settings")]
        public uint collisionDamage;
        public float collisionRadius;
        public uint aoeDamage;
        public float aoeRadius;
        public bool aoeIgnoreObstacles;

        /// <summary>
        /// Centre for the gizmo spheres; it falls back to this object's position when unset.
        /// </summary>
        [Header("Collisions")]
        public Transform collisionCenterPivot;

        public float minJumpHeight = 1;

        /// <summary>
        /// FormerlySerializedAs keeps values saved under the name jumpHeight loading into this
        /// field.
        /// </summary>
        [Header("Jump Settings")]
        [FormerlySerializedAs("jumpHeight")]
        public float maxJumpHeight = 1;

        /// <summary>
        /// jumpDistance caps the distance for local jumps and scales jump height. Local jumps
        /// shorter than minJumpDistance are not stopped by landing.
        /// </summary>
        public float jumpDistance = 35;
        public float minJumpDistance = 5;
        public float jumpLateralSpeed = 50;

        [Header("Visuals")]
        public ViewVariantSettings aoeVfxView;

        public ExtendedAssetGameObjectReference aoeVfxReference;

        public override Maybe<System.Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            var leaperAbility = metaDataHolder.GetOrAdd<LeaperAbilityComponent>();
            leaperAbility.collisionDamage.value = collisionDamage;
            leaperAbility.collisionRadius.value = collisionRadius;
            leaperAbility.disableAimToTarget.value = disableAimToTarget;
            leaperAbility.aoeDamage.value = aoeDamage;
            leaperAbility.aoeRadius.value = aoeRadius;
            leaperAbility.minJumpDistance.value = minJumpDistance;
            leaperAbility.minJumpHeight.value = minJumpHeight;
            leaperAbility.jumpDistance.value = jumpDistance;
            leaperAbility.maxJumpHeight.value = maxJumpHeight;
            leaperAbility.jumpLateralSpeed.value = jumpLateralSpeed;
            leaperAbility.aoeIgnoreObstacles.value = aoeIgnoreObstacles;
            leaperAbility.delayBeforeJump.value = delayBeforeJump;
            leaperAbility.turnSpeedBeforeJump.value = turnSpeedBeforeJump;
            leaperAbility.blockInputTimeAfterJump.value = blockInputTimeAfterJump;
            // A null variant becomes an empty string, which later suppresses the VFX request.
            var variant = aoeVfxView.GetAssetVariant();
            leaperAbility.aoeVfx.value = variant ?? string.Empty;

            return Maybe.Some(typeof(LeaperAbilityComponent));
        }

        private void OnDrawGizmos()
        {
            var trans = transform;
            var collisionPos = collisionCenterPivot != null ? collisionCenterPivot.position : trans.position;
            Gizmos.color = new Color(Color.green.r, Color.green.g, Color.green.b, 0.25f);
            Gizmos.DrawSphere(collisionPos, collisionRadius);

            Gizmos.color = new Color(Color.red.r, Color.red.g, Color.red.b, 0.25f);
            Gizmos.DrawSphere(collisionPos, aoeRadius);
        }
    }
}
