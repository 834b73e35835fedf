/*
 * Registers the server ultra shield systems. One spawn system creates ability entities, and two
 * service systems handle activation and deactivation.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public static class UltraShieldServerGameModule
    {
        public static void Init(Contexts contexts, IEntityIdentityFactory idFactory, ServerGamePipeline pipeline)
        {
            pipeline.AddSpawnSystem(new UltraShieldServerSpawnSystem(contexts, idFactory));
            pipeline.AddServiceAbilitySystem(new UltraShieldServerAbilityOnActivateSystem(contexts));
            pipeline.AddServiceAbilitySystem(new UltraShieldServerAbilityOnDeactivateSystem(contexts));
        }
    }
}
