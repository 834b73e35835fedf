/*
 * Registers the two client swarm systems: one queues a mount request for each replicated swarm
 * ability, and the other resolves those requests into mount points.
 */
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public static class SwarmClientGameModule
    {
        public static void Init(
            Contexts contexts,
            ClientGameBuilder builder)
        {
            builder.AddInitAbilitySystem(new SwarmClientInitAbilitySystem(contexts));
            builder.AddInitAbilitySystem(new SwarmClientScheduleInitAbilitySystem(contexts));
        }
    }
}
