/*
 * Registers the client leaper systems: a scheduler that turns new server leaper abilities into
 * client requests, a consumer that resolves those requests into mount points, and an exec system
 * that is given the hit-scan service.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public static class ClientLeaperAbilityGameModule
    {
        public static void Init(Contexts contexts, HitScansService hitScansService, ClientGameBuilder gameBuilder)
        {
            gameBuilder.AddInitAbilitySystem(new ClientLeaperInitAbilitySystem(contexts));
            gameBuilder.AddInitAbilitySystem(new ClientLeaperScheduleInitAbilitySystem(contexts));
            gameBuilder.AddExecAbilitySystem(new ClientLeaperSeekTargetsSystem(contexts, hitScansService));
        }
    }
}
