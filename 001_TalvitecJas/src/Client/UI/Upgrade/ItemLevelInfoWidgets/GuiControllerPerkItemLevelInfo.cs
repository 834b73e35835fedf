/*
 * Shows one perk branch for an upgrade level: perk name, a row of locked or unlocked badges, a
 * click that is forwarded to OnClicked, a take-notice event and a highlight flag. SyncItem first
 * runs the base Sync for label, selection and availability, then computes upgraded and rebuilds
 * the badges.
 */
#nullable enable
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets
{
    public class GuiControllerPerkItemLevelInfo : BaseGuiControllerItemLevelInfo
    {
        private ModelComponentText _perkName = null!;
        private ModelComponentDictionaryComponentsContainer _perkBadgesComponent = null!;
        private ModelComponentClicked _clicked = null!;
        private ModelComponentEvent<GameEventArgs> _takeNotice = null!;
        private ModelComponentBool _highlight = null!;
        
        public GuiControllerPerkItemLevelInfo(string id, ModelsComponentContainer parentContainer) : base(id, parentContainer)
        {
        }

        /// <summary>
        /// The components are registered after base.CustomInit, in the container the base has
        /// already published to the parent.
        /// </summary>
        protected override void CustomInit()
        {
            base.CustomInit();
            
            var modelContainer = Model.ComponentContainer.Value;
            _perkName = modelContainer.RegistryComponent("perkName", new ModelComponentText());
            _perkBadgesComponent = modelContainer.RegistryComponent("perkLevelBadges", new ModelComponentDictionaryComponentsContainer());
            _clicked = modelContainer.RegistryComponent("clicked", new ModelComponentClicked());
            _takeNotice = modelContainer.RegistryComponent("takeNotice", new ModelComponentEvent<GameEventArgs>());
            _highlight = modelContainer.Bool("highlight");

            subscribeAggregator.Redispatch(_clicked.OnEvent, OnClicked);
        }


        public void SyncItem(IUpgradableItem item, int levelIndex,
            int branchNumber, bool selected, PerkDescription perkDescription)
        {
            Sync(item, levelIndex, selected);
            
            _perkBadgesComponent.Model.Clear();
            
            var level = levelIndex + 1;

            var trait = item.UpgradableTrait;
            var description = trait.Description;
            _perkName.Text.Value = localizationManager.GetTranslate(perkDescription.NameLocalizationKey);
            // upgraded is true when the item's level is above this card's level and the branch
            // recorded for the next level is this one. For example, with item level 5 and
            // levelIndex 2, level is 3, so it checks the branch at 4. A missing branch becomes 0
            // and never matches.
            upgraded.Value.Value = UpgradableTraitCompanion.Level(item) > level && item.UpgradableTrait.GetUpgradeBranch(level + 1).GetOrElse(0) == branchNumber;

            var alreadyUpgradedPerksCount = trait.GetPerkLevel(branchNumber);
            // branchNumber is one-based, so branch 2 reads PerksProgressions[1].
            var maxPerkLevel = description.PerksProgressions[branchNumber - 1].Entries.Count;
            // A selected card previews the pending upgrade with one more unlocked badge. With 2
            // taken, selected and 5 total, the badges read 3 unlocked and 2 locked.
            if (selected)
                alreadyUpgradedPerksCount++;

            for (var i = 0; i < maxPerkLevel; i++)
            {
                var container = CreateBadgeComponent(
                    i < alreadyUpgradedPerksCount 
                        ? perkDescription.UnlockedIcon 
                        : perkDescription.LockedIcon);
                // Badges are keyed "0" up to the branch's entry count minus one, cleared above on
                // every sync.
                _perkBadgesComponent.Model.Add(i.ToString(), container);
            }
        }

        /// <summary>
        /// Dispatches the model's take-notice event with this controller as sender, so the bound
        /// view can react.
        /// </summary>
        public void TakeNotice()
        {
            _takeNotice.OnEvent.Dispatch(this, GameEventArgs.Empty);
        }

        public void SetHighlight(bool isHighlighted)
        {
            _highlight.Value.Value = isHighlighted;
        }
        
        /// <summary>
        /// Each badge gets its own container holding one "perkIcon" image set to the given sprite.
        /// </summary>
        private ModelsComponentContainer CreateBadgeComponent(Sprite sprite)
        {
            var container = new ModelsComponentContainer();
                
            var spriteModel = new ModelComponentImage
                { Img = { Value = sprite } };

            container.RegistryComponent("perkIcon", spriteModel);

            return container;
        }
    }
}
