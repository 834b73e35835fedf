/*
 * Blends between two ability values by how far the owner's health has fallen toward the ability's
 * health floor.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public static class PuskarAbilityUtils
    {
        public static float GetValueBasedOnOwnerHitPoints(ServerEntity owner, PuskarAbilityComponent ability, Func<PuskarAbilityComponent, float> min, Func<PuskarAbilityComponent, float> max)
        {
            var maxHealth = owner.maxHealth.value;
            var minHealth = maxHealth * ability.minHealthPercent.value;
            // Example: max health 1000 with minHealthPercent 0.3 gives a floor of 300; at 650
            // health t = 350/700 = 0.5, so the result lies halfway between min and max. At full
            // health the result is min, and at or below the floor it is max.
            var healthPercentT = Mathf.Max(0, (owner.health.value - minHealth)) / (maxHealth - minHealth);
            return Mathf.Lerp(min(ability), max(ability), 1f - healthPercentT);
        }
    }
}
