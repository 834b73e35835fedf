/*
 * Declares a context attribute that names the Entitas context "Network".
 */
using Entitas.CodeGeneration.Attributes;

public sealed class NetworkAttribute : ContextAttribute
{
    public NetworkAttribute() : base("Network")
    {
    }
}
