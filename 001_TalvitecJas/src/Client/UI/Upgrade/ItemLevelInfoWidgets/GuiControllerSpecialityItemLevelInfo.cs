/*
 * Shows one specialization (ultimate) choice for an upgrade level: translated name and
 * description, plus a click forwarded to OnClicked. SyncItem runs the base Sync for level label,
 * selection and availability. It then sets upgraded from whether the item has reached its maximum
 * level, not from this card's own level or branch.
 */
#nullable enable

using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Upgrades;
using Zenject;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;

namespace Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets
{
    public class GuiControllerSpecialityItemLevelInfo : BaseGuiControllerItemLevelInfo
    {
        private ModelComponentText _specialityName = null!;
        private ModelComponentText _specialityDescription = null!;
        private ModelComponentClicked _clicked = null!;

        public GuiControllerSpecialityItemLevelInfo(string id, ModelsComponentContainer parentContainer) : base(id, parentContainer)
        {
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            
            var modelContainer = Model.ComponentContainer.Value;
            _specialityName = modelContainer.RegistryComponent("name", new ModelComponentText());
            _specialityDescription = modelContainer.RegistryComponent("description", new ModelComponentText());
            _clicked = modelContainer.RegistryComponent("clicked", new ModelComponentClicked());

            // Forwards the click model event to the public OnClicked inherited from the base.
            subscribeAggregator.Redispatch(_clicked.OnEvent, OnClicked);
        }

        public void SyncItem(IUpgradableItem item, int levelIndex, bool selected, SpecializationDescription specializationDescription)
        {
            Sync(item, levelIndex, selected);

            _specialityName.Text.Value = localizationManager.GetTranslate(specializationDescription.NameLocalizationKey);
            _specialityDescription.Text.Value = localizationManager.GetTranslate(specializationDescription.DescriptionLocalizationKey);
            
            // Because this depends only on the item, every specialization card of that item shows
            // upgraded once the item is at maximum level.
            upgraded.Value.Value = UpgradableTraitCompanion.IsMaxLevelReached(item);
        }
    }
}
