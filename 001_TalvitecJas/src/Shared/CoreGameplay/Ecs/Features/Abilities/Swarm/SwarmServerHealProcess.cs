/*
 * Applies one delayed swarm heal to the owner of a swarm ability, then ends.
 * SwarmServerHealOnHitSystem creates one such process per hit, with the restore delay. The process
 * finds the ability through its reference component and stops without healing if the ability or
 * its owner no longer exists.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public sealed class SwarmServerHealProcess : ProcessHandler<ServerEntity>
    {
        public static readonly Symbol ProcessName = Symbol.ValueOf("Process.SwarmServerHealProcess");
        public static readonly SwarmServerHealProcess Instance = new SwarmServerHealProcess();

        private SwarmServerHealProcess()
        {
        }

        protected override ProcessState Handle(Contexts contexts, ServerEntity process, float deltaTime)
        {
            var abilityId = process.swarmAbilityReference.swarmAbilityId;
            var ability = contexts.server.GetEntityWithEntityIdentity(abilityId);
            if (ability == null)
            {
                return ProcessState.Terminate; // Swarm destroyed.
            }

            var parent = contexts.server.GetEntityWithEntityIdentity(ability.parent.Value);
            if (parent == null)
            {
                return ProcessState.Terminate;
            }

            var swarmSettings = ability.swarmAbility;
            var healthContext = parent.health;
            var maxHealth = parent.maxHealth.value;

            var absoluteIncrement = swarmSettings.restoreHealthAbsolute.value;
            // Percent is taken of max health and truncated: max 1000 at 2 percent gives 20.
            var percentsIncrement = (uint)(maxHealth * (swarmSettings.restoreHealthPercent.value / 100f));
            var totalIncrement = healthContext.value + absoluteIncrement + percentsIncrement;
            // Clamped to max: health 990 plus 50 absolute and 20 from percent gives 1060, stored
            // as 1000; from 900 it gives 970.
            if (totalIncrement > maxHealth)
            {
                totalIncrement = maxHealth;
            }

            // Explicit cast required. Health has a state. All validations done.
            // Healing is gentle operation: distinctly from damage system, which
            // updates health even if it has flag about 0, no additional traits here.
            healthContext.value = (uint)totalIncrement;

            return ProcessState.Terminate;
        }
    }
}
