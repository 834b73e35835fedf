/*
 * Builds the Debug entity context: three component slots from the lookup, creation indices
 * starting at 0, SafeAERC reference counting, and a factory returning new DebugEntity objects.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
#pragma warning disable

public sealed class DebugContext : Entitas.Context<DebugEntity> {
    public DebugContext() : base(
          DebugComponentsLookup.TotalComponents,
          0,
          new Entitas.ContextInfo(
            "Debug",
            DebugComponentsLookup.componentNames,
            DebugComponentsLookup.componentTypes
          ),
          (entity) => new Entitas.SafeAERC(entity),
          () => new DebugEntity()) {
    }
}
