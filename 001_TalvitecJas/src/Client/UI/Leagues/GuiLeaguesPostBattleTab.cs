/*
 * Post-battle tab that shows the player's current division with its marks through one inner
 * GuiLeagueDivisionWidget. The widget registers its model into this tab's container under
 * "divisionWidget".
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Leagues;
using UnityEngine;
using Zenject;
using static Talvitec.Jas.Meta.Model.Leagues.LeaguesPlayerTrait;

namespace Talvitec.Jas.Client.UI.Leagues
{
    public class GuiLeaguesPostBattleTab : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject]
        private readonly ILocalizationManager _localization;
        
        private readonly string _resourceContext;
        private GuiLeagueDivisionWidget _divisionWidget;

        public GuiLeaguesPostBattleTab(string resourceContext)
        {
            _resourceContext = resourceContext;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            // Passing an id and this tab's container makes the widget register its model there
            // during its own CustomInit.
            _divisionWidget = this.RegistryInnerController(new GuiLeagueDivisionWidget("divisionWidget", Model.ComponentContainer.Value, _resourceContext));
        }

        public void SetDivision(PlayerDivision division)
        {
            // The name and icon are set first, then the mark children are added and the marks row
            // is shown.
            _divisionWidget.SetDivision(division.Division);
            _divisionWidget.SetDivisionMarks(division.Division, division.DivisionMarks);
            _divisionWidget.EnableMarksContainer();
        }
    }
}
