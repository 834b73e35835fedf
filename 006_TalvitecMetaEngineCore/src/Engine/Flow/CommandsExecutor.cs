/*
 * Maps each command type to a single handler factory and runs commands by their runtime type,
 * creating a handler and invoking it with the context. Registration also indexes each command type
 * under its full and short name, so GetCommandTypeByName can turn names into types and reject
 * names shared by several types. A typed static delegate stored at registration does the casts, so
 * Execute can work with untyped ICommand values. A command must be registered before it can be
 * executed or resolved by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public sealed class CommandsExecutor : ICommandsRegistry
    {
        private readonly Dictionary<Type, HandlerHolder> _handlers = new Dictionary<Type, HandlerHolder>();
        /// <summary>
        /// Each full or short name maps to every command type registered under it, so a short name
        /// "Foo" used in two namespaces maps to two types.
        /// </summary>
        private readonly Dictionary<string, HashSet<Type>> _types = new Dictionary<string, HashSet<Type>>();

        public IEnumerable<Type> RegisteredCommandHandlers => _handlers.Values.Select(a => a.HandlerType);

        public IReadOnlyCollection<Type> GetRegisteredCommands()
        {
            // Returns a copy of the keys, so later registrations don't change the returned list.
            return new List<Type>(_handlers.Keys);
        }

        public void RegisterCommand<TCommand, THandler>()
            where TCommand : ICommand, new()
            where THandler : class, IHandler<TCommand>, new()
        {
            // Wraps the default constructor as the factory, so each Execute gets a new handler
            // instance.
            RegisterCommand<TCommand, THandler>(() => new THandler());
        }

        public void RegisterCommand<TCommand, THandler>(Func<THandler> factory)
            where TCommand : ICommand, new()
            where THandler : class, IHandler<TCommand>
        {
            // Lets the holder call the typed Handle from untyped arguments; the casts hold because
            // Execute picks the holder by the command's own type.
            static void Invoke(IHandler h, Context ctx, ICommand cmd)
            {
                ((THandler)h).Handle(ctx, (TCommand)cmd);
            }

            void RegisterTypeName(Type type, string typeName)
            {
                    if (typeName == null) return;
                    if (!_types.TryGetValue(typeName, out var set))
                    {
                        set = new HashSet<Type>();
                        _types.Add(typeName, set);
                    }

                    set.Add(type);
            }
            
            Ensure.NotNull(factory, nameof(factory));
            var commandType = typeof(TCommand);
            // A second registration for the same command type throws and keeps the first holder.
            if (_handlers.TryGetValue(commandType, out var handlerType))
                throw new MetaEngineException("There is already exists registered handler (command=" +
                                              commandType.FullName + "," +
                                              $"handler={handlerType.HandlerType})");

            var handlerHolder = new HandlerHolder(typeof(THandler), factory, Invoke);
            _handlers.Add(commandType, handlerHolder);
            
            RegisterTypeName(commandType, commandType.FullName);
            RegisterTypeName(commandType, commandType.Name);
        }

        public bool HasHandlerFor<TCommand>() where TCommand : ICommand, new()
        {
            return _handlers.ContainsKey(typeof(TCommand));
        }

        public Type GetCommandTypeByName(string typeName)
        {
            // Lookup is exact and case-sensitive; an ambiguous short name throws, while the full
            // name of each of those types still resolves.
            if (!_types.TryGetValue(typeName, out var set)) throw new MetaEngineException("Unknown command type '" + typeName + "'");
            if (set.Count > 1) throw new MetaEngineException("More than one command type was resolved '" + typeName + "'");
            return set.First();
        }

        public void Execute(Context context, ICommand command)
        {
            // Dispatch uses the exact runtime type, so a subclass of a registered command has no
            // handler unless it is registered itself.
            var commandType = command.GetType();
            if (!_handlers.TryGetValue(commandType, out var parts))
                throw new MetaEngineException("Can't handle command, because it handler does not found (command_type=" +
                                              commandType.FullName + ")");

            var handler = parts.Factory();
            parts.Invoke(handler, context, command);
        }

        private class HandlerHolder
        {
            public readonly Func<IHandler> Factory;
            public readonly Type HandlerType;
            public readonly Action<IHandler, Context, ICommand> Invoke;

            public HandlerHolder(Type handlerType, Func<IHandler> factory, Action<IHandler, Context, ICommand> invoke)
            {
                HandlerType = handlerType;
                Factory = factory;
                Invoke = invoke;
            }
        }
    }
}
