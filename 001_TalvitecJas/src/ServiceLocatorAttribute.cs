using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Marks component classes for the context named "ServiceLocator".
/// </summary>
public sealed class ServiceLocatorAttribute : ContextAttribute
{
    public ServiceLocatorAttribute() : base("ServiceLocator")
    {
    }
}
