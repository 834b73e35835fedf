/*
 * Orders shortcuts by InternalIndex through the single shared Instance; the private constructor
 * keeps Instance as the only comparer object.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ComponentTypeShortcutComparer : IComparer<ComponentTypeShortcut>
    {
        private ComponentTypeShortcutComparer()
        {
        }

        public static readonly ComponentTypeShortcutComparer Instance = new ComponentTypeShortcutComparer();

        public int Compare(ComponentTypeShortcut x, ComponentTypeShortcut y)
        {
            return x.InternalIndex.CompareTo(y.InternalIndex);
        }
    }
}
