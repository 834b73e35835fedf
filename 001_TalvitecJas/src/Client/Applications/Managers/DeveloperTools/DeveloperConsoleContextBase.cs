/*
 * Base for developer console contexts. Each RegistryCommand overload records the command name and
 * registers the handler with CommandHandlers, and Deactivate unregisters every recorded name.
 * Subclasses put their registrations in Activate, and Deactivate undoes any command registered
 * through these overloads.
 */
using System;
using System.Collections.Generic;
using Entitas;

using Opencoding.CommandHandlerSystem;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools {
    public abstract class DeveloperConsoleContextBase : IDeveloperConsoleContext {
        /// <summary>
        /// Names of the registered commands; because this is a set, a name registered twice is
        /// unregistered only once.
        /// </summary>
        private readonly HashSet<string> _commands = new();

        public abstract void Activate();

        public virtual void Deactivate() {
            foreach (var command in _commands) {
                CommandHandlers.UnregisterCommandHandler(command);
            }

            // Clearing the set lets the same context be activated again without stale names.
            _commands.Clear();
        }

        public void RegistryCommand(string name, string description, Action handler) {
            _commands.Add(name);
            CommandHandlers.RegisterCommandHandler(handler, name, description);
        }

        public void RegistryCommand<T1>(string name, string description, Action<T1> handler) {
            _commands.Add(name);
            CommandHandlers.RegisterCommandHandler(handler, name, description);
        }

        /// <summary>
        /// The two- to four-argument overloads are protected, unlike the public zero- and
        /// one-argument ones.
        /// </summary>
        protected void RegistryCommand<T1, T2>(string name, string description, Action<T1, T2> handler) {
            _commands.Add(name);
            CommandHandlers.RegisterCommandHandler(handler, name, description);
        }

        protected void RegistryCommand<T1, T2, T3>(string name, string description, Action<T1, T2, T3> handler) {
            _commands.Add(name);
            CommandHandlers.RegisterCommandHandler(handler, name, description);
        }

        protected void RegistryCommand<T1, T2, T3, T4>(string name, string description, Action<T1, T2, T3, T4> handler) {
            _commands.Add(name);
            CommandHandlers.RegisterCommandHandler(handler, name, description);
        }
    }
}
