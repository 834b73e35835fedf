/*
 * Builds the view model for one perk branch of an upgradable item: a localized branch name, one
 * badge per level in the branch's progression and one description row per level. The constructor
 * fixes the 1-based branch number, and CustomInit registers the named components for the name,
 * badges, descriptions and a branch-wide upgradeTaken event. Sync or SyncLocked then rebuilds the
 * badge and description dictionaries from the item's description. Building the badges also fills
 * an array of per-badge events that NoticeUpgradeTaken later fires, so one of the sync methods
 * must run before any upgrade notice.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Services.ResourcesStorageService;
using Talvitec.Jas.Meta.Model.Upgrades;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerItemPerk : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Zero-based position of this branch in PerksProgressions, one less than the branch
        /// number.
        /// </summary>
        private readonly int _perkBranchIndex;

        /// <summary>
        /// 1-based branch number as the upgrade trait counts it; this is what GetPerkLevel
        /// receives.
        /// </summary>
        private readonly int _perkBranchNumber;

        private readonly PerkDescription _perkDescription;

        /// <summary>
        /// Each badge's upgradeTaken event, by level position; reallocated on every sync and filled
        /// by CreateBadgeComponent.
        /// </summary>
        private ModelComponentEvent<GameEventArgs>[] _badgeUpgradeTakenEvents;

        [Inject]
        private ILocalizationManager _localizationManager;

        [Inject]
        private IResourceContextManager _resourceContextManager;

        private ModelComponentText _perkName;

        private ModelComponentDictionaryComponentsContainer _perkBadgesComponent;

        private ModelComponentDictionaryComponentsContainer _perkLevelDescriptionsComponent;

        private ModelComponentText _speed;

        private ModelComponentEvent<GameEventArgs> _upgradeTaken;
        
        public GuiControllerItemPerk(int branchNumber, PerkDescription perkDescription)
        {
            _perkBranchNumber = branchNumber;
            _perkBranchIndex = branchNumber - 1;
            _perkDescription = perkDescription;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            ModelsComponentContainer container = Model.ComponentContainer.Value;
            _perkName = container.RegistryComponent("perkName", new ModelComponentText());
            _perkBadgesComponent = container.RegistryComponent("perkLevelBadges", new ModelComponentDictionaryComponentsContainer());
            _upgradeTaken = container.RegistryComponent("upgradeTaken", new ModelComponentEvent<GameEventArgs>());
            _perkLevelDescriptionsComponent = container.RegistryComponent("perkLevelDescriptions", new ModelComponentDictionaryComponentsContainer());
        }

        public void Sync(IUpgradableItem item)
        {
            // Both dictionaries are cleared first because entries are added under the keys "0",
            // "1" and so on, so a resync starts from empty rather than stacking on the previous
            // build.
            _perkBadgesComponent.Model.Clear();
            _perkLevelDescriptionsComponent.Model.Clear();
            UpgradableTrait trait = item.UpgradableTrait;
            UpgradableItemDescription description = trait.Description;
            int perkLevel = trait.GetPerkLevel(_perkBranchNumber);

            var progression = description.PerksProgressions[_perkBranchIndex];
            var progressionEntries = progression.Entries;
            int perkCount = progressionEntries.Count;
            _perkName.Text.Value = _localizationManager.GetTranslate(_perkDescription.NameLocalizationKey);
            // Allocated before the loop because CreateBadgeComponent writes each badge's event
            // into this array by index.
            _badgeUpgradeTakenEvents = new ModelComponentEvent<GameEventArgs>[perkCount];
            
            for (int i = 0; i < perkCount; i++)
            {
                // Badges below the current perk level get the unlocked icon: with perkLevel 2 and
                // three entries, badges 0 and 1 are unlocked and badge 2 is locked.
                var container = CreateBadgeComponent(i, i < perkLevel ? _perkDescription.UnlockedIcon : _perkDescription.LockedIcon);
                _perkBadgesComponent.Model.Add(i.ToString(), container);
                
                var entry = progressionEntries[i];
                // Description rows are numbered from 1, so row i shows level i + 1, and they use
                // the same unlocked test as the badges.
                var perkDescriptionContainer = CreateLevelDescriptionComponent(entry, i + 1, i < perkLevel);
                _perkLevelDescriptionsComponent.Model.Add(i.ToString(), perkDescriptionContainer);
            }
        }

        /// <summary>
        /// Same build as Sync for an item with no upgrade state: every badge gets the locked icon
        /// and every description row is marked locked.
        /// </summary>
        public void SyncLocked(UpgradableItemDescription description, string id)
        {
            _perkBadgesComponent.Model.Clear();
            _perkLevelDescriptionsComponent.Model.Clear();
            var progression = description.PerksProgressions[_perkBranchIndex];
            var progressionEntries = progression.Entries;
            int perkCount = progressionEntries.Count;
            _perkName.Text.Value = _localizationManager.GetTranslate(_perkDescription.NameLocalizationKey);
            _badgeUpgradeTakenEvents = new ModelComponentEvent<GameEventArgs>[perkCount];
            
            for (int i = 0; i < perkCount; i++)
            {
                var container = CreateBadgeComponent(i, _perkDescription.LockedIcon);
                _perkBadgesComponent.Model.Add(i.ToString(), container);
                
                var entry = progressionEntries[i];
                var perkDescriptionContainer = CreateLevelDescriptionComponent(entry, i + 1, false);
                _perkLevelDescriptionsComponent.Model.Add(i.ToString(), perkDescriptionContainer);
            }
        }

        /// <summary>
        /// perkLevel is 1-based and must lie between 1 and the badge count from the last sync;
        /// perkLevel 3 fires the badge at index 2. The branch-wide event fires first, then that
        /// badge's own event.
        /// </summary>
        public void NoticeUpgradeTaken(int perkLevel)
        {
            _upgradeTaken.OnEvent.Dispatch(this, GameEventArgs.Empty);
            _badgeUpgradeTakenEvents[perkLevel - 1].OnEvent.Dispatch(this, GameEventArgs.Empty);
        }

        /// <summary>
        /// Each badge is a small container holding its icon and its own upgradeTaken event. The
        /// event is also kept in _badgeUpgradeTakenEvents at the given index so NoticeUpgradeTaken
        /// can reach it.
        /// </summary>
        private ModelsComponentContainer CreateBadgeComponent(int index, Sprite sprite)
        {
            ModelsComponentContainer container = new ModelsComponentContainer();
            ModelComponentImage perkIcon = new ModelComponentImage
            {
                Img =
                {
                    Value = sprite
                }
            };
            container.RegistryComponent("perkIcon", perkIcon);
            
            var upgradeTaken = new ModelComponentEvent<GameEventArgs>();
            container.RegistryComponent("upgradeTaken", upgradeTaken);
            _badgeUpgradeTakenEvents[index] = upgradeTaken;

            return container;
        }

        /// <summary>
        /// Builds one description row. The text args hold the level number and then the localized
        /// entry text, and the unlocked flag is exposed as a bool component.
        /// </summary>
        private ModelsComponentContainer CreateLevelDescriptionComponent(UpgradableItemPerkProgression.Entry entry, int level, bool unlocked)
        {
            ModelsComponentContainer container = new ModelsComponentContainer();
            string description = _localizationManager.GetLocalizableText(entry.Text);

            container.RegistryComponent("description", new ModelComponentTextArgs()
            {
                Args =
                {
                    Value = new []
                    {
                        level.ToString(),
                        description
                    }
                }
            });
            container.RegistryComponent("unlocked", new ModelComponentBool()
            {
                Value =
                {
                    Value = unlocked
                }
            });

            return container;
        }
    }
}
