/*
 * Builds a flat list of perk icons, one per perk level a character has already taken across all
 * perk branches. When constructed with an id and parent container, CustomInit registers this
 * controller's model into the parent under that id. The parameterless constructor leaves the id
 * unset, so that step is skipped. Sync ignores characters without a faction. Otherwise InnerSync
 * clears the list, releases held assets and refills it from the faction's perk descriptions.
 */
#nullable enable
using Talvitec.Jas.Client.Applications.Managers;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerUpgradedPerkListComponent : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly IResourceContextManager _resourceContextManager = null!;
        /// <summary>
        /// Assigned only in CustomInit, so Sync must not be called before init.
        /// </summary>
        private ModelComponentDictionaryComponentsContainer? _items;
        private readonly ModelsComponentContainer _parentContainer;
        private readonly string _id;

        public GuiControllerUpgradedPerkListComponent(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        public GuiControllerUpgradedPerkListComponent()
        {
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            // Registration in a parent happens only for the id-taking constructor.
            if (!string.IsNullOrEmpty(_id))
            {
                _parentContainer.RegistryComponent(_id, Model);
            }

            _items = Model.ComponentContainer.Value.RegistryComponent("items",
                new ModelComponentDictionaryComponentsContainer());
        }

        public void Sync(Character character)
        {
            if (!character.Faction.TryGet(out var faction))
            {
                return;
            }

            InnerSync(character, faction);
        }

        private void InnerSync(IUpgradableItem upgradable, Faction faction)
        {
            // Clearing and releasing before refilling means each Sync replaces the previous list
            // and its loaded assets completely.
            _items!.Model.Clear();
            ResourcesAggregator.ReleaseAllAssetHolders();

            // The index continues across branches so keys stay unique. Two perks in branch 1 and
            // one in branch 2 give keys "0", "1", "2".
            var index = 0;
            foreach (var progression in upgradable.UpgradableTrait.Description.PerksProgressions)
            {
                var upgradedPerks = upgradable.UpgradableTrait.GetPerkLevel(progression.Branch);
                var factionPath = ResourcesPathUtils.MakeFactionPath(faction.Name);
                // Perk descriptions are requested from the faction path in the
                // "lobbyResourcesContext" context once per progression.
                var perkDescriptionsHandle = ResourcesAggregator.GetAsset<IPerkDescriptions>(factionPath, "lobbyResourcesContext");
                var hasViewDescription = TryGetViewDescriptionPerk(perkDescriptionsHandle.Value, progression.Branch, out var perkDescription);
                
                for (int i = 0; i < upgradedPerks; i++)
                {
                    var container = new ModelsComponentContainer();
                    var icon = container.Registry<ModelComponentImage>("perkIcon");
                    // A branch without a matching description still gets its entries, with a null
                    // icon.
                    icon.Img.Value = hasViewDescription ? perkDescription.UnlockedIcon : null;

                    _items!.Model.Add(index.ToString(), container);

                    index++;
                }
            }
        }

        /// <summary>
        /// Returns the first description whose Branch equals the requested one. When none matches,
        /// it returns false with a default value.
        /// </summary>
        private bool TryGetViewDescriptionPerk(IPerkDescriptions perkDescriptions, int branch, out PerkDescription perkDescription)
        {
            foreach (var description in perkDescriptions.PerkDescriptions)
            {
                if (description.Branch == branch)
                {
                    perkDescription = description;
                    return true;
                }
            }

            perkDescription = default;
            return false;
        }
    }
}
