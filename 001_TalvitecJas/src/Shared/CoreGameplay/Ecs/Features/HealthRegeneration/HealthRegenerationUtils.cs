/*
 * Extension that strips regeneration from a server entity. It also removes the active marker, so
 * no running timer is left without its settings.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    public static class HealthRegenerationUtils
    {
        public static void RemoveHeathRegeneration(this ServerEntity entity)
        {
            // Returns early because Entitas throws when removing a component the entity lacks. For
            // the same reason the active component is checked separately below.
            if (!entity.hasHealthRegeneration)
            {
                return;
            }

            entity.RemoveHealthRegeneration();

            if (entity.hasHealthRegenerationActive)
            {
                entity.RemoveHealthRegenerationActive();
            }
        }
    }
}
