/*
 * Registers the client ultra shield systems. Two init systems turn new server abilities into
 * client copies, and one exec system handles weapon firing around deactivation.
 */
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public static class UltraShieldClientGameModule
    {
        public static void Init(Contexts contexts, ClientGameBuilder gameBuilder)
        {
            gameBuilder.AddInitAbilitySystem(new UltraShieldClientSpawnSystem(contexts));
            gameBuilder.AddInitAbilitySystem(new UltraShieldClientScheduleSpawnSystem(contexts));
            gameBuilder.AddExecAbilitySystem(new UltraShieldClientShootOnDeactivationSystem(contexts));
        }
    }
}
