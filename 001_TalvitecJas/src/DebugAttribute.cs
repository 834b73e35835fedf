/*
 * Tags components for the Debug context, passing its name to ContextAttribute.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
#pragma warning disable

public sealed class DebugAttribute : ContextAttribute {
    public DebugAttribute() : base("Debug") {
    }
}
