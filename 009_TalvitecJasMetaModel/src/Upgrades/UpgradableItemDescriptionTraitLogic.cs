/*
 * Resolves the effective value of one attribute for an upgradable item from its perk progressions,
 * then its per-level entries, then its base blueprint. The sources are searched in that order, so
 * a perk modification overrides a level one and a level one overrides the blueprint.
 * GetActualValue returns the first hit as a Maybe, and its generic overload converts that hit to a
 * core value or falls back to the attribute's default. GetActualValues gathers one value per
 * active perk branch and falls back to a single level value, without consulting the blueprint.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableItemDescriptionTraitLogic
    {
        /// <summary>
        /// A found value goes through the attribute's MetaToCoreValueConverter; when no source has
        /// the key, DefaultValue is returned as it is.
        /// </summary>
        public static TValue GetActualValue<TValue>(this UpgradableItemDescriptionTrait trait, int unitLevel,
            IReadOnlyDictionary<int, int> perksLevels, AttributeValueDefinition<TValue> attribute)
        {
            Maybe<BundleValue> value = trait.GetActualValue(unitLevel, perksLevels, attribute.Key);

            if (value.TryGet(out var v))
            {
                return attribute.MetaToCoreValueConverter(v);
            }

            return attribute.DefaultValue;
        }
        
        public static Maybe<BundleValue> GetActualValue(this UpgradableItemDescriptionTrait trait, int unitLevel,
            IReadOnlyDictionary<int, int> perksLevels, BundleKey attribute)
        {
            foreach (UpgradableItemPerkProgression progression in trait.Progression.PerksProgressions)
            {
                // perksLevels is keyed by Branch minus one, so a progression with Branch 2 reads
                // key 1; a branch absent from the dictionary contributes nothing.
                if (!perksLevels.TryGetValue(progression.Branch - 1, out var perkCurrentLevel))
                {
                    continue;
                }
                
                // Entries are scanned from the current perk level downwards, so with perk level 3
                // entries 2, 1 and 0 are tried and the highest one that changes the attribute
                // wins; a perk level of 0 skips the loop.
                for (var i = perkCurrentLevel - 1; i >= 0; i--)
                {
                    if (progression.Entries[i].Modifications.TryGet(attribute, out var def))
                    {
                        return Maybe.Some(def);
                    }
                }
            }

            // The loop stops above FirstLevel, so with unitLevel 4 and a FirstLevel of 1 only
            // levels 4, 3 and 2 are checked.
            for (var level = unitLevel;
                level > UpgradableItemDefinitions.Item.FirstLevel;
                level--)
            {
                if (trait.Progression.FindLevelEntry(level)
                    .FlatMap(entry => entry.Modifications.Find(attribute)).TryGet(out var def))
                {
                    return Maybe.Some(def);
                }
            }

            if (trait.Base.TryGet(out var itemBlueprint))
            {
                if (itemBlueprint.Data.Find(attribute).TryGet(out var def))
                {
                    return Maybe.Some(def);
                }

                // The blueprint's OriginalData nested bundle is the last source, and its lookup
                // result, found or not, is returned directly.
                if (itemBlueprint.Data.TryGet(Keys.OriginalData, out var originalData))
                {
                    return originalData.AsBundleSnapshot().Find(attribute);
                }
            }

            return Maybe<BundleValue>.None;
        }

        public static IReadOnlyList<BundleValue> GetActualValues(this UpgradableItemDescriptionTrait trait,
            int unitLevel, IReadOnlyDictionary<int, int> perksLevels, BundleKey attribute)
        {
            List<BundleValue> list = null;
            
            foreach (UpgradableItemPerkProgression progression in trait.Progression.PerksProgressions)
            {
                if (!perksLevels.TryGetValue(progression.Branch - 1, out var perkCurrentLevel))
                {
                    continue;
                }
                
                for (var i = perkCurrentLevel - 1; i >= 0; i--)
                {
                    if (progression.Entries[i].Modifications.TryGet(attribute, out var def))
                    {
                        if (list == null)
                        {
                            list = new List<BundleValue>();
                        }
                        list.Add(def);
                        // The break leaves only the inner loop, so each branch adds at most its
                        // highest matching entry and the next branch is still examined.
                        break;
                    }
                }
            }

            // Any perk hit ends the search, so level entries are ignored whenever at least one
            // branch changes the attribute.
            if (list != null)
            {
                return list;
            }

            for (var level = unitLevel;
                level > UpgradableItemDefinitions.Item.FirstLevel;
                level--)
            {
                if (trait.Progression.FindLevelEntry(level).TryGet(out var entry) && entry.Modifications.TryGet(attribute, out var def))
                {
                    list = new List<BundleValue>{def};
                    break;
                }
            }

            // A null list means nothing matched, so a shared empty array is returned.
            return (IReadOnlyList<BundleValue>) list ?? Array.Empty<BundleValue>();
        }
    }
}
