/*
 * A MonoBehaviour holding enable and disable times, which are copied into a new
 * ToggleCooldownDescription on every CreateCooldown call.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity
{
    public class ToggleUnityCooldownDescription : UnityCooldownBase
    {
        public float cooldownTimeOnEnable;
        public float cooldownTimeOnDisable;

        public override ICooldownDescription CreateCooldown()
        {
            return new ToggleCooldownDescription(cooldownTimeOnEnable, cooldownTimeOnDisable);
        }
    }
}
