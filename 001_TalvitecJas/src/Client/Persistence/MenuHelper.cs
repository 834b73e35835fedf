/*
 * Counts menu openings in memory, so the count restarts with each session.
 */
namespace Talvitec.Jas.Client.Persistence;

public sealed class MenuHelper
{
    public int MenuOpenCounter { get; private set; }
    public bool IsFirstTimeMenuOpenDuringSession => MenuOpenCounter == 1;

    public void IncrementMenuOpen() => MenuOpenCounter++;
}
