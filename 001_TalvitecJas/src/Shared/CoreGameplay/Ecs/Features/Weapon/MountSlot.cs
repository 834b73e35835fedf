/*
 * Precomputes twenty hierarchy ids named "0" to "19", so Number[i] is the id of slot i. Indexes
 * outside 0..19 throw.
 */
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class MountSlot
    {
        public static readonly HierarchyId[] Number;

        static MountSlot()
        {
            Number = new HierarchyId[20];
            for (int i = 0; i < Number.Length; i++)
            {
                Number[i] = HierarchyId.ValueOf(i.ToString());
            }
        }
    }
}
