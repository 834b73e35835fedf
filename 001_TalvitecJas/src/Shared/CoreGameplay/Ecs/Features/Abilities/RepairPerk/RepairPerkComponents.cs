/*
 * Server components for the repair perk: its configured boost and duration, and an applied boost.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.RepairPerk
{
    [Server]
    public class RepairPerkDescriptionComponent : IComponent
    {
        public float regenerationBoost;
        public float regenerationBoostDuration;
    }
    
    [Server]
    public class RepairPerkBoostComponent : IComponent
    {
        /// <summary>
        /// Primary index, so there is one boost per parent id.
        /// </summary>
        [PrimaryEntityIndex] public CcgEntityId parentId;
        public float regenerationBoost;
    }
}
