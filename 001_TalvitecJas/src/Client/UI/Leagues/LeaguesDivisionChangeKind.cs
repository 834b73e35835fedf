namespace Talvitec.Jas.Client.UI.Leagues
{
    /// <summary>
    /// Direction of a league division change: up or down.
    /// </summary>
    public enum LeaguesDivisionChangeKind
    {
        Up, Down
    }
}
