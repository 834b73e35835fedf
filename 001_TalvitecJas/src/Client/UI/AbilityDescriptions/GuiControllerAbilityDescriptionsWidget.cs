/*
 * Fills an ability list widget with two entries for one character, an active ability and a passive
 * one. CustomInit looks up the widget's inner "content" dictionary once, so it must run before
 * InitCharacter. InitCharacter then clears that dictionary and adds one sub-container per ability,
 * keyed by the ability type's name. Names and descriptions come from localization keys on the
 * character's view prefab. The active icon comes from that prefab, while the passive icon comes
 * from the faction icon table.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.AbilityDescriptions
{
    public sealed class GuiControllerAbilityDescriptionsWidget :
        GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        private ModelComponentDictionaryComponentsContainer _content;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            var container = Model.ComponentContainer.Value;
            _content = container.Container("content");
        }

        public void InitCharacter(CharacterDescription description)
        {
            // Clearing first means a second call replaces the previous character's entries instead
            // of adding more under the same Active/Passive keys.
            _content.Model.Clear();

            var descriptionPath = ResourcesPathUtils.MakeCharacterViewDescriptionPath(description.Id.Value);
            var characterViewDescription = ResourcesAggregator
                .GetAsset<GameObject>(descriptionPath, "lobbyResourcesContext")
                .Value
                .GetComponent<IViewAbilityDescription>();
            AddAbility(AbilityType.Active, 
                characterViewDescription.KeyActiveAbilityName,
                characterViewDescription.KeyActiveAbilityEffectLongDescription,
                characterViewDescription.Icon);
            var factionsViewDescription = ResourcesAggregator
                .GetAsset<FactionsViewDescription>("faction/factions_view_description", "lobbyResourcesContext")
                .Value;
            // A character with no faction gets Bastion's icon for its passive ability.
            var icon = factionsViewDescription.GetIcon(description.Faction.GetOrElse(Faction.Bastion));
            AddAbility(AbilityType.Passive, 
                characterViewDescription.KeyPassiveAbilityName,
                characterViewDescription.KeyPassiveAbilityDescription,
                icon);
        }

        /// <summary>
        /// Each entry is a fresh container filled with icon, translated name, translated type label
        /// and translated description. The isPassive flag is true only for the Passive entry.
        /// </summary>
        private void AddAbility(AbilityType type, string nameKey, string descriptionKey, Sprite icon)
        {
            var container = new ModelsComponentContainer();
            _content.Model.Add(type.ToString(), container);
            container.Image("icon").Img.Value = icon;
            container.Text("name").Text.Value = Localization.GetTranslate(nameKey);
            container.Text("type").Text.Value = Localization.GetAbilityType(type);
            container.Text("description").Text.Value = Localization.GetTranslate(descriptionKey);
            container.Bool("isPassive").Value.Value = type == AbilityType.Passive;
        }
    }
}
