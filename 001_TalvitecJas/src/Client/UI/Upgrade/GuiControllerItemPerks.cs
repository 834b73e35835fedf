/*
 * Manages the perk branch views for one upgradable item. It creates one GuiControllerItemPerk per
 * entry in the description's PerksProgressions and exposes their containers under the keys "0",
 * "1" and so on. InitPerks must run before Sync, SyncLocked or NoticeUpgradeTaken, because it
 * creates the array those methods index. The sync methods then forward to each branch controller
 * in turn.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class
        GuiControllerItemPerks : GuiControllerComponentBaseWithInnerControllers<ModelComponentDictionaryComponentsContainer>
    {
        private GuiControllerItemPerk[] _perks;
        private readonly string _id;
        private readonly ModelsComponentContainer _parentContainer;

        /// <summary>
        /// With a non-empty id, CustomInit registers this controller's model into parentContainer
        /// under that id. The parameterless constructor leaves _id null, so that registration is
        /// skipped.
        /// </summary>
        public GuiControllerItemPerks(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        public GuiControllerItemPerks()
        {
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            if (!string.IsNullOrEmpty(_id))
            {
                _parentContainer.RegistryComponent(_id, Model);
            }
        }

        public void InitPerks(UpgradableItemDescription description, IPerkDescriptions perkDescriptions)
        {
            Model.Model.Clear();
            var progressions = description.PerksProgressions;
            // Reallocated on each call, after the model dictionary is cleared, and refilled with
            // new branch controllers.
            _perks = new GuiControllerItemPerk[progressions.Count];
            for (int i = 0; i < progressions.Count; i++)
            {
                // Each controller is built from the progression's own Branch number, not the loop
                // position, and gets that branch's PerkDescription.
                int branch = progressions[i].Branch;
                var descriptionBranch = perkDescriptions.GetBranch(branch);
                var controller = RegistryInnerController(new GuiControllerItemPerk(branch, descriptionBranch));
                _perks[i] = controller;
                Model.Model.Add(i.ToString(), controller.Model.ComponentContainer.Value);
            }
        }

        public void Sync(IUpgradableItem item)
        {
            // Loops over the item's progression count, which must not exceed the count InitPerks
            // was given.
            for (int i = 0; i < item.UpgradableTrait.Description.PerksProgressions.Count; i++)
            {
                _perks[i].Sync(item);
            }
        }
        
        public void SyncLocked(UpgradableItemDescription description, string id)
        {
            for (int i = 0; i < description.PerksProgressions.Count; i++)
            {
                _perks[i].SyncLocked(description, id);
            }
        }

        public void NoticeUpgradeTaken(IUpgradableItem item, Maybe<int> selectedBranch)
        {
            // Branch numbers are 1-based: selected branch 2 goes to _perks[1], which receives the
            // item's current perk level in branch 2 to pick the badge whose event fires.
            _perks[selectedBranch.GetOrElse(0) - 1].NoticeUpgradeTaken(item.UpgradableTrait.GetPerkLevel(selectedBranch.GetOrElse(0)));
        }
    }
}
