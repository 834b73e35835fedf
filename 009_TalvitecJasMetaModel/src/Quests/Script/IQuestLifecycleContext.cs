/*
 * Player state that quest scripts query: account and faction levels, completed quests, completed
 * granted quests by tag, and content unlock or ownership.
 */
namespace Talvitec.Jas.Meta.Model.Quests.Script
{
    public interface IQuestLifecycleContext
    {
        int AccountLevel { get; }

        int FactionLevel(string factionName);

        bool IsQuestCompleted(string questId);

        bool IsGrantedQuestCompleted(string tag);

        bool IsContentUnlocked(string contentBlueprintId);

        bool HasContent(string contentBlueprintId);
    }
}
