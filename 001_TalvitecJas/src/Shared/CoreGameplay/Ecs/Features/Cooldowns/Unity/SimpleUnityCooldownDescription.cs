/*
 * A MonoBehaviour that builds a new SimpleCooldownDescription from its one cooldown time on each
 * call.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity
{
    public class SimpleUnityCooldownDescription : UnityCooldownBase
    {
        public float cooldownTime;

        public override ICooldownDescription CreateCooldown()
        {
            return new SimpleCooldownDescription(cooldownTime);
        }
    }
}
