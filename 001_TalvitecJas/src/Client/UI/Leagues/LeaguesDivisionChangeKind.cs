namespace Talvitec.Jas.Client.UI.Leagues
{
    /// <summary>
    /// Kind of a league division change: a promotion to a higher division, or any other result
    /// (same or lower division).
    /// </summary>
    public enum LeaguesDivisionChangeKind
    {
        Promotion, MaintainLeague
    }
}
