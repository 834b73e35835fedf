/*
 * Tracks the active developer console contexts, and at construction creates the common context
 * through the DI container, which fills its injected fields.
 */
using System.Collections.Generic;

using Zenject;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public class ManagerDevelopersConsole : IManagerDevelopersConsole {
        private readonly List<IDeveloperConsoleContext> _contexts = new List<IDeveloperConsoleContext>();

        public ManagerDevelopersConsole(DiContainer container) {
            ActivateContext(container.Instantiate<CommonDeveloperConsoleContext>());
        }

        /// <summary>
        /// A context already in the list is ignored, so Activate never runs twice for a context
        /// while it is active.
        /// </summary>
        public void ActivateContext(IDeveloperConsoleContext context) {
            if(!_contexts.Contains(context)) {
                _contexts.Add(context);

                context.Activate();
            }
        }

        public void DeactivateContext(IDeveloperConsoleContext context) {
            if(_contexts.Contains(context)) {
                _contexts.Remove(context);
                context.Deactivate();
            }
        }
    }
}
