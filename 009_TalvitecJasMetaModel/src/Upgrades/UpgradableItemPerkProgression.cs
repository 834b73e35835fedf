/*
 * Holds one perk branch: its number and its per-level entries, each with localizable text and a
 * modifier bundle, as built by UpgradableItemPerkProgressionLoader.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public sealed class UpgradableItemPerkProgression
    {
        /// <summary>
        /// The loader sets this to the branch's position plus one, so branches are numbered from 1.
        /// </summary>
        public readonly int Branch;
        public readonly IReadOnlyList<Entry> Entries;
        
        public UpgradableItemPerkProgression(int branch, IReadOnlyList<Entry> entries)
        {
            Branch = branch;
            Entries = entries;
        }


        public sealed class Entry
        {
            public readonly int Level;
            public readonly LocalizableText Text;
            public readonly BundleSnapshot Modifications;
            
            public Entry(int level, LocalizableText text, BundleSnapshot modifications)
            {
                Level = level;
                Text = text;
                Modifications = modifications;
            }
        }
    }
}
