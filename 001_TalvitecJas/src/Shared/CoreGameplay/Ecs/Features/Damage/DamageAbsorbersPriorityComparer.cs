/*
 * Singleton comparer that orders server entities by damage absorber priority, highest first. Both
 * entities must be non-null and carry a damage absorber.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public class DamageAbsorbersPriorityComparer : IComparer<ServerEntity>
    {
        private DamageAbsorbersPriorityComparer()
        { }

        public int Compare(ServerEntity x, ServerEntity y)
        {
            var comparison1 = Ensure.NotNull(x, "x").damageAbsorber.priority;
            var comparison2 = Ensure.NotNull(y, "y").damageAbsorber.priority;
            return -comparison1.CompareTo(comparison2);
        }

        public static readonly DamageAbsorbersPriorityComparer Instance = new DamageAbsorbersPriorityComparer();
    }
}
