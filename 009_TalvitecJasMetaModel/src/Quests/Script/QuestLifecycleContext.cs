/*
 * Implements IQuestLifecycleContext by reading player state: account and faction levels, quest
 * completion, and whether weapons or characters are unlocked or owned. It reads from the quest
 * collection, account progression, description lookups, owned collections and unlocker passed in
 * at construction, and changes none of them.
 */
using Talvitec.Jas.Meta.Model.Characters;
using CharactersCollection = Talvitec.Jas.Meta.Model.Characters.CharactersCollection;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine;

namespace Talvitec.Jas.Meta.Model.Quests.Script
{
    public class QuestLifecycleContext : IQuestLifecycleContext
    {
        private readonly QuestsCollection _quests;
        private readonly AccountProgression _accountProgression;

        private readonly IReadOnlyDictionary<BlueprintId, WeaponDescription> _weaponDescriptions;
        private readonly IReadOnlyDictionary<BlueprintId, CharacterDescription> _characterDescriptions;
        private readonly WeaponsCollection _weaponsCollection;
        private readonly CharactersCollection _charactersCollection;
        private readonly IUnlocker _unlocker;

        public QuestLifecycleContext(QuestsCollection quests,
                                    AccountProgression accountProgression,
                                    IReadOnlyDictionary<BlueprintId, WeaponDescription> weaponDescriptions,
                                    IReadOnlyDictionary<BlueprintId, CharacterDescription> characterDescriptions,
                                    WeaponsCollection weaponsCollection,
                                    CharactersCollection charactersCollection,
                                    IUnlocker unlocker)
        {
            _quests = quests;
            _accountProgression = accountProgression;
            _weaponDescriptions = weaponDescriptions;
            _characterDescriptions = characterDescriptions;
            _weaponsCollection = weaponsCollection;
            _charactersCollection = charactersCollection;
            _unlocker = unlocker;
        }

        /// <summary>
        /// Progression levels are shifted by one here, so a stored Level of 0 is reported as 1.
        /// </summary>
        public int AccountLevel => _accountProgression.Level + 1;

        public int FactionLevel(string factionName)
        {
            var faction = Faction.ValueOf(factionName);
            // The faction name is parsed into a Faction, and its level gets the same +1 shift as
            // AccountLevel.
            return _accountProgression[faction].Level + 1;
        }

        public bool IsQuestCompleted(string questId)
        {
            // A quest counts as completed once it has been completed at least once, whatever its
            // current state.
            return _quests.WithId(questId).CompletesCount > 0;
        }

        public bool IsGrantedQuestCompleted(string tag)
        {
            var tagValue = Tag.ValueOf(tag);
            var completed = false;
            // Free quests are skipped, any Active or CanCollect quest makes the answer false at
            // once, and any other state marks a completion. Tagged quests that are Free and
            // Collected give true, Collected and Active give false, and no quests or only Free
            // ones give false.
            foreach (var quest in _quests.WithTag(tagValue))
            {
                switch (quest.State)
                {
                    case QuestState.Free:
                        continue;
                    case QuestState.Active:
                    case QuestState.CanCollect:
                        return false;
                    default:
                        completed = true;
                        continue;
                }
            }
            return completed;
        }
        
        public bool IsContentUnlocked(string contentBlueprintId)
        {
            var blueprintId = BlueprintId.ValueOf(contentBlueprintId);
            Requirements requirements;
            // Weapon descriptions are checked before character ones, and an id found in neither
            // counts as locked.
            if (_weaponDescriptions.TryGetValue(blueprintId, out var weaponDescription))
            {
                requirements = weaponDescription.Requirements;
            }
            else if (_characterDescriptions.TryGetValue(blueprintId, out var characterDescription))
            {
                requirements = characterDescription.Requirements;
            }
            else
            {
                return false;
            }
            // Restorable (priced) content counts as unlocked here, because onlyStaticRequirements is
            // passed as true.
            return !requirements.IsLocked(_unlocker, onlyStaticRequirements: true);
        }
        
        public bool HasContent(string contentBlueprintId)
        {
            var blueprintId = BlueprintId.ValueOf(contentBlueprintId);
            // Ownership is a linear scan of owned weapons and then owned characters, comparing
            // description ids.
            foreach (var weapon in _weaponsCollection)
            {
                if (weapon.Description.Id == blueprintId)
                {
                    return true;    
                }
            }
            foreach (var character in _charactersCollection)
            {
                if (character.Description.Id == blueprintId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
