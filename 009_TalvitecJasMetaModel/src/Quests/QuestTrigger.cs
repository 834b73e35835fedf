/*
 * Names the two quest triggers: player creation and quest completion.
 */
namespace Talvitec.Jas.Meta.Model.Quests
{
    public enum QuestTrigger
    {
        PlayerCreated,
        QuestCompleted
    }
}
