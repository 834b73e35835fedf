/*
 * Shows the icons of the perks an upgradable item has taken, up to its current level, in a
 * dictionary model keyed by position. It also sets an "isActive" flag that is true only when at
 * least one icon was added. CustomInit may register this model in a parent container under the
 * given id and binds the "perksContainer" and "isActive" components, so it must run before Sync.
 * Each Sync rebuilds the list from the item.
 */
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public sealed class GuiControllerItemSimplePerks: GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        private GuiControllerItemPerk[] _perks;

        private readonly string _id;
        
        private readonly ModelsComponentContainer _parentContainer;
        
        private ModelComponentDictionaryComponentsContainer _perksContainer;
        
        private ModelComponentBool _isActive;

        public GuiControllerItemSimplePerks(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            // With a null or empty id, the model is not added to the parent container.
            if (!string.IsNullOrEmpty(_id))
            {
                _parentContainer.RegistryComponent(_id, Model);
            }

            var container = Model.ComponentContainer.Value;
            _perksContainer = container.Container("perksContainer");
            _isActive = container.Bool("isActive");
            
        }

        public void Sync(IUpgradableItem item, IPerkDescriptions perkDescriptions)
        {
            // Resetting before the early return means an item without perks shows an empty,
            // inactive list.
            _perksContainer.Model.Clear();
            _isActive.Value.Value = false;

            int perkCount = 0;
            
            var perks = UpgradableTraitCompanion.PerksLevels(item);

            // If the perk levels sum to zero or less, no branch lookup is done.
            if (perks.Sum(kvp => kvp.Value) <= 0)
            {
                return;
            }
            
            // Inclusive bound, so levels 0 through the current level are all checked.
            for (var level = 0; level <= UpgradableTraitCompanion.Level(item); level++)
            {
                if (UpgradableTraitCompanion.GetUpgradeBranch(item, level).TryGet(out var perkId))
                {
                    var perkContainer = new ModelsComponentContainer();
                    var image = perkContainer.Image("icon");
                    // Perk ids are one less than their list index offset, so perk id 1 reads
                    // PerkDescriptions[0].
                    image.Img.Value = perkDescriptions.PerkDescriptions[perkId - 1].UnlockedIcon;
                    
                    // Keys count the icons added, not the levels, so perks at levels 1 and 4 get
                    // keys "0" and "1".
                    _perksContainer.Model.Add(perkCount.ToString(), perkContainer);
                    perkCount++;
                    _isActive.Value.Value = true;
                }
            }
        }
    }
}
