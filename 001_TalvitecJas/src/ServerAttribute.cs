/// <summary>
/// Marks components for code generation into the Server context, named "Server".
/// </summary>
public sealed class ServerAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {
    public ServerAttribute() : base("Server") {
    }
}
