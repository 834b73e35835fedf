/*
 * Marks component classes as belonging to the Entitas context named "Input".
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class InputAttribute: ContextAttribute {
    public InputAttribute() : base("Input") {}
}
