/*
 * Marks a hook class with its stage and an optional order, which HooksExecutor reads when no stage
 * is given explicitly.
 */
using System;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HookAttribute : Attribute
    {
        public int Order { get; set; }
        public HookStage Stage { get; }

        public HookAttribute(HookStage stage)
        {
            Stage = stage;
        }
    }
}
