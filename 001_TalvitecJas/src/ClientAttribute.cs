/*
 * Declares an Entitas context attribute that passes the name "Client" to its ContextAttribute
 * base.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class ClientAttribute : ContextAttribute {
    public ClientAttribute() : base("Client") {
    }
}
