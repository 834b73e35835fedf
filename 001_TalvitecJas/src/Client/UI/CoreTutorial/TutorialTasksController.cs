/*
 * Exposes the tutorial tasks screen through ITutorialTaskController: AddTask and CompleteTask
 * forward the key unchanged, and Dispose closes the screen, so its owner ends the task list by
 * disposing this object.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.UI;

namespace Talvitec.Jas.Client.UI.CoreTutorial
{
    public sealed class TutorialTasksController : ITutorialTaskController, IDisposable
    {
        private readonly GuiControllerTutorialTasksScreen _screen;

        public TutorialTasksController(GuiControllerTutorialTasksScreen screen)
        {
            _screen = screen;
        }

        public void AddTask(string key)
        {
            _screen.AddTask(key);
        }

        public void CompleteTask(string key)
        {
            _screen.CompleteTask(key);  
        }

        public void Dispose()
        {
            _screen.Close();
        }
    }
}
