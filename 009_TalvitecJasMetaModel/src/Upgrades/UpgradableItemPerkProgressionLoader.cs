/*
 * Reads the perk part of a progression bundle, in the layout the parser writes, back into
 * UpgradableItemPerkProgression objects. Each indexed child of the PerkProgressions bundle becomes
 * a branch, and each indexed child of a branch becomes an entry with level, text and modifiers.
 * The bool result tells UpgradableItemDescription.From whether that sub-bundle exists, which
 * decides how many progression entries it reads.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableItemPerkProgressionLoader
    {
        public static bool Load(IBundleValueProvider progressionEntryBundle, 
            out IReadOnlyList<UpgradableItemPerkProgression> perkProgression)
        {
            if (!progressionEntryBundle.TryGetAsBundleSnapshot(
                    UpgradableItemDefinitions.Progression.Cfg.Internal.PerkProgressions,
                    out var perkProgressionEntries))
            {
                // A missing sub-bundle means no perks, and the out list is empty rather than null.
                perkProgression = System.Array.Empty<UpgradableItemPerkProgression>();
                return false;
            }

            
            var progression = new List<UpgradableItemPerkProgression>();
            for (int i = 0; i < perkProgressionEntries.EntriesCount; i++)
            {
                var progressions = perkProgressionEntries[i].AsBundleSnapshot();
                var progressionEntries = new List<UpgradableItemPerkProgression.Entry>();
                for (int j = 0; j < progressions.EntriesCount; j++)
                {
                    var entry = progressions[j].AsBundleSnapshot();
                    progressionEntries.Add(new UpgradableItemPerkProgression.Entry(
                        entry[UpgradableItemDefinitions.PerkProgression.Cfg.Internal.Level].AsInt(),
                        GetText(entry),
                        entry[UpgradableItemDefinitions.PerkProgression.Cfg.Internal.Modifiers].AsBundleSnapshot()));
                }

                // Branch numbers come from position, not from a stored key: the first child is
                // branch 1, the second is branch 2.
                progression.Add(new UpgradableItemPerkProgression(i + 1, progressionEntries));
            }
            
            
            perkProgression = progression;
            // This is true even when the sub-bundle has no children.
            return true;
        }

        private static LocalizableText GetText(BundleSnapshot snapshot)
        {
            var locKey = snapshot[UpgradableItemDefinitions.PerkProgression.Cfg.Internal.LocKey].AsString();
            // The parser writes LocArgs only when the text has arguments, so its absence means a
            // key-only text.
            if (!snapshot.TryGetAsBundleSnapshot(
                    UpgradableItemDefinitions.PerkProgression.Cfg.Internal.LocArgs,
                    out var locArgsSnapshot))
            {
                return new LocalizableText(locKey);
            }

            var locArgs = new string[locArgsSnapshot.EntriesCount];
            for (int i = 0; i < locArgsSnapshot.EntriesCount; i++)
            {
                locArgs[i] = locArgsSnapshot[i].AsString();
            }

            return new LocalizableText(locKey, locArgs);
        }
    }
}
