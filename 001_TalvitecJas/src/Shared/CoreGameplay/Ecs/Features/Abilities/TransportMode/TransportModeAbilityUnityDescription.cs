/*
 * Unity-side authoring data for the transport mode ability. It holds gameplay values copied into
 * meta data (duration, damage reduction, radius), the body turn speed and engine settings for the
 * move behaviour, and the pivot used as the mount point. It links to TransportModeAbilityBehavior
 * and draws the radius around the pivot in the editor.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class TransportModeAbilityUnityDescription : UnityAbilityBase
    {
        public override AbilityId AbilityId => Abilities.TransportMode;

        /// <summary>
        /// Used on the server as the auto-deactivation time after activation.
        /// </summary>
        public float duration = 6f;

        /// <summary>
        /// Applied on the server as the damage factor on the owning character while the ability is
        /// active.
        /// </summary>
        public float damageReduction = 0.5f;

        public float radius = 1.4f;

        [Header("Body")]
        public float bodyTurnSpeed = 45f;

        [Header("Engine")]
        public AnimationCurve forwardAccelerationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));

        public float forwardMaxAcceleration = 8f;
        public float forwardMaxSpeed = 16f;

        [Header("Raycast obstacles")]
        public Transform collisionCenterPivot;

        public override IAbilityBehaviour Behaviour => TransportModeAbilityBehavior.Instance;

        public override Maybe<System.Type> EnrichMetaData(ClientEntity metaDataHolder)
        {
            return Maybe<System.Type>.None;
        }

        /// <summary>
        /// Editor gizmo: a semi-transparent yellow sphere of the configured radius at the pivot,
        /// drawn only when a pivot is set.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (collisionCenterPivot == null)
            {
                return;
            }
            
            Gizmos.color = new Color(1f, 1f, 0, 0.5f);
            Gizmos.DrawSphere(collisionCenterPivot.position, radius);
        }
    }
}
