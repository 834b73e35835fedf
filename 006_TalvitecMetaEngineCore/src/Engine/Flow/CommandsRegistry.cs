/*
 * Extension methods that fill an ICommandsRegistry by reflection: every concrete type implementing
 * IHandler<T> is registered as the handler for T, and a default set adds the player rename
 * handler. Reflection goes through the parameterless generic RegisterCommand, so each found
 * handler and its command type must meet its new() constraints.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public static class CommandsRegistry
    {
        /// <summary>
        /// The stub types exist only to name the generic RegisterCommand method inside the lambda;
        /// they are never registered.
        /// </summary>
        private sealed class CommandTypeStub : ICommand
        {
        }

        private sealed class HandlerTypeStub : IHandler<CommandTypeStub>
        {
            public void Handle(Context context, CommandTypeStub command)
            {
            }
        }

        public static void AddHandlersFrom(this ICommandsRegistry commandsRegistry, Type assemblyLocator)
        {
            var assembly = assemblyLocator.Assembly;
            AddHandlersFrom(commandsRegistry, assembly.GetTypes());
        }

        public static void AddHandlersFrom(this ICommandsRegistry commandsRegistry, IEnumerable<Type> types)
        {
            var commandsRegistryType = typeof(IHandler<>);

            var genericMethodInfo =
                ReflectionUtils.GetMethodInfo(() => commandsRegistry.RegisterCommand<CommandTypeStub, HandlerTypeStub>())
                    .GetGenericMethodDefinition();

            foreach (var type in types)
            {
                if (type.IsAbstract)
                    continue;

                foreach (var interfaceType in type.GetInterfaces())
                {
                    if (!interfaceType.IsGenericType || interfaceType.GetGenericTypeDefinition() != commandsRegistryType)
                        continue;

                    // A class implementing IHandler<T> for several T is registered once for each
                    // command type.
                    var commandType = interfaceType.GetGenericArguments()[0];
                    var cimi = genericMethodInfo.MakeGenericMethod(commandType, type);
                    // Exceptions thrown by RegisterCommand, such as a duplicate handler, arrive
                    // wrapped in TargetInvocationException.
                    cimi.Invoke(commandsRegistry, Array.Empty<object>());
                }
            }
        }

        public static void AddDefaultHandlers(this ICommandsRegistry commandsRegistry)
        {
            // Checked first, so a rename handler that is already registered is kept instead of
            // causing an exception.
            if (!commandsRegistry.HasHandlerFor<ChangePlayerNameCommand>())
                commandsRegistry.RegisterCommand<ChangePlayerNameCommand, ChangePlayerNameCommandHandler>();
        }
    }
}
