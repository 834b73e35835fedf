using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Client.UI.Progression
{
    /// <summary>
    /// Ids of the progression screen's tabs. The "account" tab stands alone; each faction tab's id
    /// is the faction's name, so a tab maps back to its faction through Faction.ValueOf.
    /// </summary>
    public static class ProgressionConstants
    {
        public static class Tabs
        {
            public static readonly string Bastion = Faction.Bastion.Name;
            public static readonly string Hermit = Faction.Hermit.Name;
            public static readonly string Empyreal = Faction.Empyreal.Name;

            /// <summary>
            /// Throws ArgumentException for a tab that is not a faction tab.
            /// </summary>
            public static Faction GetFaction(string tab) => Faction.ValueOf(tab);
        }
    }
}
