/*
 * Keeps a set of component type shortcuts with no duplicates and remembers the order in which they
 * were added. A bool array indexed by each shortcut's InternalIndex answers membership in constant
 * time, and a list keeps the insertion order for iteration. The public count field stays equal to
 * the list's length as long as callers change the set only through Add, Remove and Clear.
 * InternalIndex must be below ShortcutsCount, because it indexes a fixed-size array.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    using Entitas;
    using System;
    using System.Collections.Generic;

    public class ReplicationSet
    {
        private readonly bool[] _set = new bool[ComponentTypeShortcut.ShortcutsCount];
        private readonly List<ComponentTypeShortcut> _shortcuts = new List<ComponentTypeShortcut>();

        public int count = 0;

        public IReadOnlyList<ComponentTypeShortcut> Shortcuts
        {
            get { return _shortcuts; }
        }

        public void Add(ComponentTypeShortcut shortcut)
        {
            // A shortcut that is already present is ignored, so adding it twice leaves both the
            // list and count unchanged.
            if (_set[shortcut.InternalIndex])
            {
                return;
            }

            _set[shortcut.InternalIndex] = true;
            _shortcuts.Add(shortcut);
            count++;
        }

        public void AddRange(ReplicationSet other)
        {
            // Goes through Add, so shortcuts present in both sets are not duplicated and keep
            // their original position.
            for (int i = 0; i < other._shortcuts.Count; i++)
            {
                Add(other._shortcuts[i]);
            }
        }

        public void Remove(ComponentTypeShortcut shortcut)
        {
            if (!_set[shortcut.InternalIndex])
            {
                return;
            }

            _set[shortcut.InternalIndex] = false;
            // List.Remove searches the list linearly, unlike the array lookup.
            _shortcuts.Remove(shortcut);
            count--;
        }

        public void Clear()
        {
            // Copies the all-false static array over the flags instead of allocating a new one.
            Array.Copy(Empty, _set, _set.Length);
            _shortcuts.Clear();
            count = 0;
        }

        private static readonly bool[] Empty = new bool[ComponentTypeShortcut.ShortcutsCount];
    }
}
