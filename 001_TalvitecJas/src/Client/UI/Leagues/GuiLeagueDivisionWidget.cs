/*
 * Fills a league-division view model: a localized division name, a league icon from the leagues
 * settings asset, and a row of win marks built as small component containers. The screens and tabs
 * that own it call CustomInit first, then SetDivision and optionally SetDivisionMarks with Enable
 * or DisableMarksContainer. When an id is given, the widget also registers its own model into the
 * parent container under that id during init.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Leagues;
using UnityEngine;
using Zenject;
using Color = UnityEngine.Color;
using Image = UnityEngine.UI.Image;

namespace Talvitec.Jas.Client.UI.Leagues
{
    public class GuiLeagueDivisionWidget : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject]
        private readonly ILocalizationManager _localization;

        private readonly string _id;
        private readonly ModelsComponentContainer _parentContainer;
        private readonly string _resourceContext;
        private ModelComponentText _currentDivisionText;
        private ModelComponentImage _currentDivisionImage;
        private ModelComponentBool _marksContainerEnabled;
        private ModelComponentDictionaryComponentsContainer _marksContainer;
        private GuiLeaguesSettings _settings;

        /// <summary>
        /// Without an id the widget does not register its model into any parent container; the
        /// owner registers it instead.
        /// </summary>
        public GuiLeagueDivisionWidget(string resourceContext)
        {
            _resourceContext = resourceContext;
        }
        
        public GuiLeagueDivisionWidget(string id, ModelsComponentContainer parentContainer, string resourceContext)
        {
            _id = id;
            _parentContainer = parentContainer;
            _resourceContext = resourceContext;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            if (!string.IsNullOrEmpty(_id))
            {
                _parentContainer.RegistryComponent(_id, Model);
            }

            // These keys must match the component names that the bound view expects.
            var modelContainer = Model.ComponentContainer.Value;
            _currentDivisionText = modelContainer.Text("currentDivisionText");
            _currentDivisionImage = modelContainer.Image("currentDivisionImage");
            _marksContainer = modelContainer.Container("marksContainer");
            _marksContainerEnabled = modelContainer.Bool("marksContainerEnabled");
            // The settings asset is looked up in the resource context passed to the constructor,
            // so each owner picks where the icons and colors come from.
            _settings = ResourcesAggregator.GetAsset<GuiLeaguesSettings>("Settings/LeaguesSettings", _resourceContext).Value;
        }

        public void SetDivision(LeaguesDivision division)
        {
            SetDivisionName(division);
            SetDivisionImage(division);
        }

        public void SetWinBackground()
        {
        }

        public void SetDivisionMarks(LeaguesDivision division, int divisionMarks)
        {
            // A mark i is active when i < divisionMarks. Example: MarksCount 5 and divisionMarks 3
            // gives active marks at keys "0", "1", "2" and inactive marks at "3", "4".
            for (int i = 0; i < division.MarksCount; i++)
            {
                var isActive = i <= divisionMarks - 1;
                var markView = CreateMarkView(isActive);
                _marksContainer.Model.Add(i.ToString(), markView);
            }
        }

        public void EnableMarksContainer()
        {
            _marksContainerEnabled.Value.Value = true;
        }

        public void DisableMarksContainer()
        {
            _marksContainerEnabled.Value.Value = false;
        }

        private void SetDivisionName(LeaguesDivision division)
        {
            _currentDivisionText.Text.Value = GetDivisionName(division);
        }

        private void SetDivisionImage(LeaguesDivision division)
        {
            // Returns null when the league id has no icon. The settings dictionary ignores case in
            // its keys.
            _currentDivisionImage.Img.Value = _settings.Icons.GetValueOrDefault(division.LeagueId.Value);
        }

        private string GetDivisionName(LeaguesDivision division)
        {
            var key = division.LocalizationKeyForName;
            if (!_localization.TryTranslate(key, out var translation))
            {
                // This is the fallback when no translation exists, e.g. league id "gold" with
                // DivisionRank 2 gives "GOLD II". Ranks outside 1–10 index past RomeNumbers and
                // throw.
                return $"{division.LeagueId.Value} {RomeNumbers[division.DivisionRank - 1]}".ToUpper();
            }

            return translation;
        }

        private ModelsComponentContainer CreateMarkView(bool isActive)
        {
            var markModel = new ModelsComponentContainer();
            // Each mark is only active or inactive; "defeat" is always false here.
            markModel.Registry<ModelComponentBool>("win").Value.Value = isActive;
            markModel.Registry<ModelComponentBool>("defeat").Value.Value = false;
            return markModel;
        }

        private static readonly string[] RomeNumbers =
        {
            "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X"
        };
    }
}
