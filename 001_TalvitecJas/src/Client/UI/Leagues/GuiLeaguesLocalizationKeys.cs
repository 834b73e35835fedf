/*
 * Localization keys for league messages: a title and a description for a new division and for a
 * division change, plus the division award title. The values are lookup keys, not display text.
 */
namespace Talvitec.Jas.Client.UI.Leagues
{
    public static class GuiLeaguesLocalizationKeys
    {
        public const string NewDivision             = "leagues_and_divisions_new_division_title";
        public const string NewDivisionHint         = "leagues_and_divisions_new_division_description";
        public const string DivisionChanged         = "leagues_and_divisions_division_change_title";
        public const string DivisionChangedHint     = "leagues_and_divisions_division_change_description";
        public const string DivisionAwardHeader     = "leagues_and_divisions_division_award_title";
    }
}
