/*
 * Screen shown when the player's league division changes. CustomInit binds the header, sub-header,
 * next button and background color. It loads the leagues settings and adds a division widget to an
 * inner container. Callers then use SetDivision and SetChangeKind; the next button's clicks are
 * forwarded to OnNextButtonPressed.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Meta.Model.Leagues;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Leagues
{
    public class GuiLeaguesDivisionChangedScreen : GuiScreenBase
    {
        [Inject]
        private readonly ILocalizationManager _localization;

        /// <summary>
        /// Raised for each click on the next button; the owner decides what happens next.
        /// </summary>
        public GameEvent<GameEventArgs> OnNextButtonPressed { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentText _header;
        private ModelComponentText _subHeader;
        private ModelComponentClicked _nextButton;
        private ModelComponentColor _backgroundColor;
        
        private GuiLeagueDivisionWidget _divisionWidget;
        private GuiLeaguesSettings _settings;

        protected override void CustomInit()
        {
            base.CustomInit();

            _header = ViewModel.Text("header");
            _subHeader = ViewModel.Text("subHeader");
            _nextButton = ViewModel.Clicked("nextButton");
            _backgroundColor = ViewModel.Color("backgroundColor");
            
            _settings = _resourcesAggregator.GetAsset<GuiLeaguesSettings>("Settings/LeaguesSettings", resourceContext).Value;

            var innerContainer = CreateInnerContainer();
            // The widget loads its own settings from "battleResourcesContext", not from this
            // screen's resourceContext.
            _divisionWidget = innerContainer.RegistryComponent("divisionWidget", new GuiLeagueDivisionWidget("battleResourcesContext"));
            // Forwards each nextButton event to OnNextButtonPressed, so listeners subscribe to the
            // screen rather than to the view model.
            SubscribeAggregator.Redispatch(_nextButton.OnEvent, OnNextButtonPressed);
        }

        public void SetDivision(LeaguesDivision division)
        {
            _divisionWidget.SetDivision(division);
            // Marks are hidden on this screen; only the name and icon of the division are shown.
            _divisionWidget.DisableMarksContainer();
        }

        public void SetChangeKind(LeaguesDivisionChangeKind changeKind)
        {
            // Promotion picks the "new division" texts and WinColor. Any other change kind gets
            // the generic "division change" texts and DefeatColor.
            _header.Text.Value = GetChangeKindTitle(changeKind);
            
            _subHeader.Text.Value = GetChangeKindHint(changeKind);
            
            _backgroundColor.Value.Value = GetChangeKindColor(changeKind);
        }

        private string GetChangeKindTitle(LeaguesDivisionChangeKind changeKind)
        {
            return changeKind == LeaguesDivisionChangeKind.Promotion
                ? _localization.GetTranslate("leagues_and_divisions_new_division_title")
                : _localization.GetTranslate("leagues_and_divisions_division_change_title");
        }

        private string GetChangeKindHint(LeaguesDivisionChangeKind changeKind)
        {
            return changeKind == LeaguesDivisionChangeKind.Promotion
                ? _localization.GetTranslate("leagues_and_divisions_new_division_description")
                : _localization.GetTranslate("leagues_and_divisions_division_change_description");
        }

        private Color GetChangeKindColor(LeaguesDivisionChangeKind changeKind)
        {
            return changeKind == LeaguesDivisionChangeKind.Promotion
                ? _settings.WinColor
                : _settings.DefeatColor;
        }
    }
}
