namespace Talvitec.Jas.Shared.CoreGameplay.UI
{
    /// <summary>
    /// The tutorial's task list: tasks are added and completed by their localization keys.
    /// </summary>
    public interface ITutorialTaskController
    {
        void AddTask(string key);

        void CompleteTask(string key);
    }
}
