/*
 * Inspector component on character and weapon prefabs that holds damage-over-time values and a
 * trigger damage kind. LoadDotEffectsSystem copies these values into entities.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Features.DotEffects
{
    public class DotEffectOnDamagePrefab : MonoBehaviour
    {
        public DamageKind damageTrigger = DamageKind.Kinetic;
        public DamageKind damageKind = DamageKind.Poison;
        public uint damagePerTick = 100;
        public float damageTickDuration = 1;
        public float dotDuration = 5;
    }
}
