/*
 * Declares a context attribute that names the Entitas context "Meta".
 */
using Entitas.CodeGeneration.Attributes;

public sealed class MetaAttribute : ContextAttribute
{
    public MetaAttribute() : base("Meta")
    {
    }
}
