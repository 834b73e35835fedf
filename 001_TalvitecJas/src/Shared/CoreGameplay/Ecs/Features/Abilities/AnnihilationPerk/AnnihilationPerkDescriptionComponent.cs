/*
 * Entitas component, tagged for the server context, that holds three per-stack values: two float
 * modifiers and an additional integer count.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk
{
    [Server]
    public class AnnihilationPerkDescriptionComponent : IComponent
    {
        public float stackDamageMod;
        public float stackActivationThresholdMod;
        public int stackAdditionalCount;
    }
}
