/*
 * Sections of quest content: completed, main, daily and weekly.
 */
namespace Talvitec.Jas.Client.UI.Quests
{
    public enum QuestContentParts
    {
        Completed,
        Main,
        Daily,
        Weekly
    }
}
