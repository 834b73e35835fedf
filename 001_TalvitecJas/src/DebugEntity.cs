/// <summary>
/// Gives the debug context's entity typed access to its debug circle, debug line and destroy
/// components. Each component has a getter, a has-check, and Add, Replace and Remove methods, all
/// keyed by an index from DebugComponentsLookup. Add and Replace obtain a component instance
/// through CreateComponent, fill in its fields, and then hand it to the entity. The destroy members
/// are the ones that back the IDestroyEntity interface.
/// </summary>
public sealed class DebugEntity : Entitas.Entity, IDestroyEntity {
    /// <summary>
    /// GetComponent is called without checking first, so callers should test hasDebugCircle before
    /// reading this property.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent debugCircle { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent)GetComponent(DebugComponentsLookup.DebugCircle); } }
    public bool hasDebugCircle { get { return HasComponent(DebugComponentsLookup.DebugCircle); } }

    /// <summary>
    /// The fields are set before AddComponent so the component is complete when the entity stores
    /// it. Entitas rejects adding a component of a type the entity already has, so use
    /// ReplaceDebugCircle in that case.
    /// </summary>
    public void AddDebugCircle(UnityEngine.Vector3 newCenter, float newRadius, UnityEngine.Color newColor) {
        var index = DebugComponentsLookup.DebugCircle;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent));
        component.Center = newCenter;
        component.Radius = newRadius;
        component.Color = newColor;
        AddComponent(index, component);
    }

    /// <summary>
    /// ReplaceComponent works whether or not a circle is already present, which makes this method
    /// the usual choice for updating position, radius or color every frame.
    /// </summary>
    public void ReplaceDebugCircle(UnityEngine.Vector3 newCenter, float newRadius, UnityEngine.Color newColor) {
        var index = DebugComponentsLookup.DebugCircle;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent));
        component.Center = newCenter;
        component.Radius = newRadius;
        component.Color = newColor;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removing a component that is absent is rejected by Entitas, so check hasDebugCircle before
    /// calling this method.
    /// </summary>
    public void RemoveDebugCircle() {
        RemoveComponent(DebugComponentsLookup.DebugCircle);
    }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent debugLine { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent)GetComponent(DebugComponentsLookup.DebugLine); } }
    public bool hasDebugLine { get { return HasComponent(DebugComponentsLookup.DebugLine); } }

    public void AddDebugLine(UnityEngine.Vector3 newFrom, UnityEngine.Vector3 newTo, UnityEngine.Color newColor) {
        var index = DebugComponentsLookup.DebugLine;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent));
        component.From = newFrom;
        component.To = newTo;
        component.Color = newColor;
        AddComponent(index, component);
    }

    public void ReplaceDebugLine(UnityEngine.Vector3 newFrom, UnityEngine.Vector3 newTo, UnityEngine.Color newColor) {
        var index = DebugComponentsLookup.DebugLine;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent));
        component.From = newFrom;
        component.To = newTo;
        component.Color = newColor;
        ReplaceComponent(index, component);
    }

    public void RemoveDebugLine() {
        RemoveComponent(DebugComponentsLookup.DebugLine);
    }
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent destroy { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)GetComponent(DebugComponentsLookup.Destroy); } }
    public bool hasDestroy { get { return HasComponent(DebugComponentsLookup.Destroy); } }

    /// <summary>
    /// The delay is stored as given, with no check that it is zero or positive.
    /// </summary>
    public void AddDestroy(float newDelay) {
        var index = DebugComponentsLookup.Destroy;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent));
        component.delay = newDelay;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replacing the component swaps in a new delay value instead of keeping any earlier one.
    /// </summary>
    public void ReplaceDestroy(float newDelay) {
        var index = DebugComponentsLookup.Destroy;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent));
        component.delay = newDelay;
        ReplaceComponent(index, component);
    }

    public void RemoveDestroy() {
        RemoveComponent(DebugComponentsLookup.Destroy);
    }
}
