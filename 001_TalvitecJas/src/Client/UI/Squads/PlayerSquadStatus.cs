/*
 * A player's squad status: not in a squad, invited, or in a squad.
 */
namespace Talvitec.Jas.Client.UI.Squads
{
    public enum PlayerSquadStatus
    {
        NotInSquad, 
        Invited,
        InSquad
    }
}
