/*
 * Health helper for AI that returns a target's current health as a percentage of its max health.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public static class Utils
    {
        /// <summary>
        /// Returns 0 and sets hp to 0 when the entity or its Health is missing, or when max health
        /// is zero. Without MaxHealth, current health is used as the max, giving 100. Example:
        /// health 30 of 120 gives hp 30 and a result of 25.
        /// </summary>
        public static float GetHpPercent(Contexts contexts, CcgEntityId targetId, out float hp)
        {
            var serverEntity = contexts.server.GetEntityWithEntityIdentity(targetId);
            if (serverEntity == null)
            {
                hp = 0;
                return 0;
            }

            if (!serverEntity.hasHealth)
            {
                hp = 0;
                return 0;
            }

            var currentHealth = serverEntity.health.value;
            var maxHealth = serverEntity.hasMaxHealth ? serverEntity.maxHealth.value : currentHealth;
            if (maxHealth == 0)
            {
                hp = 0;
                return 0;
            }
            
            hp = currentHealth;
            return currentHealth * 100.0f / maxHealth;
        }
    }
}
