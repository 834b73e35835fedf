using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Scripting;
#pragma warning disable

public sealed class DebugAttribute : ContextAttribute {
    /// <summary>
    /// "Debug" must match the context name given in DebugContext's ContextInfo.
    /// </summary>
    public DebugAttribute() : base("Debug") {
    }
}
