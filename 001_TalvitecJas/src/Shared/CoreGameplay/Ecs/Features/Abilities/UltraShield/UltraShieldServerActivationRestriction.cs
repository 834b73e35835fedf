/*
 * Stateless singleton restriction that refuses to activate an ultra shield while it is already
 * active. One instance is shared by every ultra shield server entity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield
{
    public class UltraShieldServerActivationRestriction : IActivationRestriction
    {
        public static readonly UltraShieldServerActivationRestriction Instance =
            new UltraShieldServerActivationRestriction();

        private UltraShieldServerActivationRestriction()
        {
        }

        public bool IsRestricted(Contexts contexts, ServerEntity entity)
        {
            return entity.isActive;
        }
    }
}
