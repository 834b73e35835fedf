/*
 * Drives one faction tab. CustomInit loads the factions view description and binds the icon, the
 * premium and lock flags, and the count text. SetFaction then fills the name, icon and color for a
 * given faction, and SetPremiumContentInfo sets the premium block. SetName, SetColor and the
 * resource loader come from the inherited default tab.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;

using Talvitec.Jas.Meta.Model;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerFactionTab : GuiControllerDefaultTab
    {
        [Inject] private readonly ILocalizationManager _localization = null;

        private FactionsViewDescription _factionsViewDescription;
        private ModelComponentImage _icon;
        private ModelComponentBool _isPremium;
        private ModelComponentBool _isLocked;
        private ModelComponentText _premiumContentCount;
        private ModelComponentBool _hasPremiumContentInfo;

        protected override void CustomInit()
        {
            base.CustomInit();
            var container = ViewModel.ComponentContainer;
            _factionsViewDescription = _resourcesAggregator.GetAsset<FactionsViewDescription>(
                $"faction/factions_view_description", "lobbyResourcesContext").Value;
            
            // The icon component is created here and registered under "icon", rather than looked
            // up the way the flags below are.
            _icon = container.RegistryComponent<ModelComponentImage>("icon", new ModelComponentImage());
            
            _hasPremiumContentInfo = container.Bool("hasPremiumContentInfo");
            _isPremium = container.Bool("isPremium");
            _isLocked = container.Bool("isLocked");
            _premiumContentCount = container.Text("premiumContentCount");
        }
        
        public void SetFaction(Faction faction)
        {
            // Fetches the factions view description again on each call instead of reusing the one
            // loaded in CustomInit.
            _factionsViewDescription = _resourcesAggregator.GetAsset<FactionsViewDescription>(
                $"faction/factions_view_description", "lobbyResourcesContext").Value;
            // The localization key is "faction_" plus the enum member name; a member named X gives
            // "faction_X".
            string factionKey = faction.ToString();
            SetName(_localization.GetTranslate("faction_" + factionKey));
            _icon.Img.Value = _factionsViewDescription.GetIcon(faction);
            SetColor(_factionsViewDescription.GetColor(faction));
        }

        public void SetPremiumContentInfo(bool isPremiumInfoAvailable, bool hasPremium, int count)
        {
            _hasPremiumContentInfo.Value.Value = isPremiumInfoAvailable;
            _isPremium.Value.Value = hasPremium;
            // Locked is always the inverse of premium, so exactly one of the two flags is set.
            _isLocked.Value.Value = !hasPremium;
            _premiumContentCount.Text.Value = count.ToString();
        }
    }
}
