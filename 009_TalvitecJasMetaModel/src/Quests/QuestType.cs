/*
 * Quest recurrence types: unique, daily or weekly.
 */
namespace Talvitec.Jas.Meta.Model.Quests
{
    public enum QuestType
    {
        Unique,
        Daily,
        Weekly,
    }
}
