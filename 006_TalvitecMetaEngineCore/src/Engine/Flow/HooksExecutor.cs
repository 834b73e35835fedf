/*
 * Keeps hook factories grouped by stage and runs every hook of a stage in ascending Order,
 * creating a new hook instance for each run. Each hook type can be registered once, with its stage
 * taken either from its single HookAttribute or from the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class HooksExecutor : IHooksRegistry
    {
        private class HookHolder
        {
            public readonly int Order;
            public readonly Func<IHook> Factory; 

            public HookHolder(int order, Func<IHook> factory)
            {
                Order = order;
                Factory = factory;
            }
        }

        private readonly HashSet<Type> _registeredHooks = new HashSet<Type>();
        /// <summary>
        /// Indexed by the stage's int value; created on the first registration and sized to the
        /// largest defined stage, with null slots for stages that have no hooks.
        /// </summary>
        private List<HookHolder>[] _holders;
        
        public void RegisterHook<THook>() where THook : class, IHook, new()
        {
            var type = typeof(THook);
            var hookAttributes = type.GetCustomAttributes<HookAttribute>().ToArray();
            if (hookAttributes.Length == 0)
                throw new MetaEngineException($"There is no {nameof(HookAttribute)} on hook {type}");
            if (hookAttributes.Length > 1)
                throw new MetaEngineException($"There are more than one {nameof(HookAttribute)} on hook {type}");
            var hookAttribute = hookAttributes[0];
            RegisterHook<THook>(hookAttribute.Stage, hookAttribute.Order);
        }
        
        public void RegisterHook<THook>(HookStage stage, int order = 0) where THook : class, IHook, new()
        {
            var type = typeof(THook);
            if(!_registeredHooks.Add(type))
                throw new MetaEngineException($"There is already exists registered hook {type}");

            var index = (int) stage;
            // The index must lie between 0 and the largest defined HookStage value.
            var maxValue = (int) Enum.GetValues(typeof(HookStage)).Cast<HookStage>().Max();
            if (index < 0 || index > maxValue)
                throw new MetaEngineException($"Undefined stage {index} on hook {type}");

            var holder = new HookHolder(order, () => new THook());
            _holders ??= new List<HookHolder>[maxValue + 1];
            if (_holders[index] == null) _holders[index] = new List<HookHolder>();
            _holders[index].Add(holder);
            // The list is re-sorted after each add; List.Sort is not stable, so hooks with equal
            // Order may run in either relative order.
            _holders[index].Sort((a, b) => a.Order.CompareTo(b.Order));
        }

        public void Execute(HookStage stage, Context context)
        {
            // Before any registration the array is null, so the stage runs nothing.
            var holders = _holders?[(int) stage]; 
            if (holders == null) return;
            foreach (var holder in holders)
                holder.Factory().Handle(context);
        }
    }
}
