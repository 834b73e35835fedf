/*
 * Extension methods that register hooks by reflection: every concrete type implementing IHook goes
 * to the attribute-based RegisterHook, so each must carry exactly one HookAttribute and have a
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public static class HooksRegistry
    {
        
        /// <summary>
        /// Used only to name the generic RegisterHook&lt;THook&gt;() method; it is never
        /// registered.
        /// </summary>
        private sealed class HookTypeStub : IHook
        {
            public void Handle(Context context)
            {
            }
        }
        
        public static void AddHooksFrom(this IHooksRegistry hooksRegistry, Type assemblyLocator)
        {
            var assembly = assemblyLocator.Assembly;
            AddHooksFrom(hooksRegistry, assembly.GetTypes());
        }

        public static void AddHooksFrom(this IHooksRegistry hooksRegistry, IEnumerable<Type> types)
        {
            var hookType = typeof(IHook);

            var genericMethodInfo =
                ReflectionUtils.GetMethodInfo(() => hooksRegistry.RegisterHook<HookTypeStub>())
                    .GetGenericMethodDefinition();

            foreach (var type in types)
            {
                if (type.IsAbstract)
                    continue;

                foreach (var interfaceType in type.GetInterfaces())
                {
                    // The match is on IHook exactly; an interface appears once in GetInterfaces,
                    // so each hook type is registered at most once here.
                    if (interfaceType != hookType)
                        continue;
                    
                    var cimi = genericMethodInfo.MakeGenericMethod(type);
                    cimi.Invoke(hooksRegistry, Array.Empty<object>());
                }
            }
        }
    }
}
