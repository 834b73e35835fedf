/// <summary>
/// The client's process components (the same API as ServerEntity's). Process, ProcessBefore and
/// ProcessAfter each pair a Symbol name with a handler and sit at their own index, so an entity can
/// run all three; each has its own delay component.
/// </summary>
public sealed partial class ClientEntity {

    /// <summary>
    /// Casts whatever GetComponent returns at the ProcessAfter index to ProcessAfterComponent. A
    /// null result passes through the cast as null, while an object of another type at that index
    /// would throw InvalidCastException.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent processAfter { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)GetComponent(ClientComponentsLookup.ProcessAfter); } }
    /// <summary>
    /// Tests the same ProcessAfter index the getter reads, so check it first wherever the component
    /// may be absent.
    /// </summary>
    public bool hasProcessAfter { get { return HasComponent(ClientComponentsLookup.ProcessAfter); } }

    /// <summary>
    /// Takes a component from CreateComponent at the ProcessAfter index and sets both name and
    /// handler before handing it to AddComponent, so AddComponent always receives a fully set
    /// object. Neither argument is checked for null here.
    /// </summary>
    public void AddProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler) {
        var index = ClientComponentsLookup.ProcessAfter;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Follows the same steps as AddProcessAfter, but the last call is ReplaceComponent. The fields
    /// of the component already on the entity are not written to here, so both values must be
    /// passed again even to change only one of them.
    /// </summary>
    public void ReplaceProcessAfter(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessAfterHandler newHandler) {
        var index = ClientComponentsLookup.ProcessAfter;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears only the ProcessAfter index. The separate ProcessAfterDelay component stays on the
    /// entity unless RemoveProcessAfterDelay is also called.
    /// </summary>
    public void RemoveProcessAfter() {
        RemoveComponent(ClientComponentsLookup.ProcessAfter);
    }

    /// <summary>
    /// Reads the delay that goes with ProcessAfter, which sits at its own ProcessAfterDelay index
    /// rather than inside ProcessAfterComponent.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent processAfterDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)GetComponent(ClientComponentsLookup.ProcessAfterDelay); } }
    public bool hasProcessAfterDelay { get { return HasComponent(ClientComponentsLookup.ProcessAfterDelay); } }

    /// <summary>
    /// Stores newSeconds as given, with no check that rejects zero, negative or NaN values, so any
    /// range rule has to be kept by the caller or by the code that reads seconds.
    /// </summary>
    public void AddProcessAfterDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessAfterDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a new delay component and passes it to ReplaceComponent. To change a 2.5 second delay
    /// to 1, call this with 1f rather than writing processAfterDelay.seconds, which would bypass
    /// ReplaceComponent.
    /// </summary>
    public void ReplaceProcessAfterDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessAfterDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessAfterDelayComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes only the delay; the ProcessAfter name and handler stay in place.
    /// </summary>
    public void RemoveProcessAfterDelay() {
        RemoveComponent(ClientComponentsLookup.ProcessAfterDelay);
    }

    /// <summary>
    /// ProcessBefore mirrors ProcessAfter but has its own index and a handler typed
    /// IProcessBeforeHandler, so both can sit on one entity at once.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent processBefore { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)GetComponent(ClientComponentsLookup.ProcessBefore); } }
    public bool hasProcessBefore { get { return HasComponent(ClientComponentsLookup.ProcessBefore); } }

    /// <summary>
    /// Sets name and handler on a component from CreateComponent before AddComponent sees it. The
    /// handler's static type is IProcessBeforeHandler, so an object that only implements
    /// IProcessAfterHandler or IProcessHandler cannot be passed.
    /// </summary>
    public void AddProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler) {
        var index = ClientComponentsLookup.ProcessBefore;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Sends a newly filled component through ReplaceComponent; the fields of the current
    /// ProcessBefore object are not edited here.
    /// </summary>
    public void ReplaceProcessBefore(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessBeforeHandler newHandler) {
        var index = ClientComponentsLookup.ProcessBefore;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Leaves ProcessBeforeDelay, ProcessAfter and Process untouched, because each slot is removed
    /// by its own method.
    /// </summary>
    public void RemoveProcessBefore() {
        RemoveComponent(ClientComponentsLookup.ProcessBefore);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent processBeforeDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)GetComponent(ClientComponentsLookup.ProcessBeforeDelay); } }
    public bool hasProcessBeforeDelay { get { return HasComponent(ClientComponentsLookup.ProcessBeforeDelay); } }

    /// <summary>
    /// Stores seconds unchecked at the ProcessBeforeDelay index, and the shown code does not check
    /// hasProcessBefore first, so a delay can be added without its process.
    /// </summary>
    public void AddProcessBeforeDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessBeforeDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the whole delay component with one that holds newSeconds.
    /// </summary>
    public void ReplaceProcessBeforeDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessBeforeDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessBeforeDelayComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes only the ProcessBeforeDelay slot, leaving ProcessBefore as it is.
    /// </summary>
    public void RemoveProcessBeforeDelay() {
        RemoveComponent(ClientComponentsLookup.ProcessBeforeDelay);
    }

    /// <summary>
    /// Reads the plain Process slot, the third of the three process components, from the Process
    /// index.
    /// </summary>
    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent process { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)GetComponent(ClientComponentsLookup.Process); } }
    public bool hasProcess { get { return HasComponent(ClientComponentsLookup.Process); } }

    /// <summary>
    /// Fills in name and an IProcessHandler before AddComponent. Because each process kind has a
    /// separate index, nothing here stops the same Symbol from also being used for ProcessBefore or
    /// ProcessAfter.
    /// </summary>
    public void AddProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler) {
        var index = ClientComponentsLookup.Process;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent));
        component.name = newName;
        component.handler = newHandler;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replaces the Process component as a whole with a new one that holds both values.
    /// </summary>
    public void ReplaceProcess(Talvitec.Jas.Shared.Symbol newName, Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.IProcessHandler newHandler) {
        var index = ClientComponentsLookup.Process;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessComponent));
        component.name = newName;
        component.handler = newHandler;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Removes Process only; ProcessDelay has to be removed separately.
    /// </summary>
    public void RemoveProcess() {
        RemoveComponent(ClientComponentsLookup.Process);
    }

    public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent processDelay { get { return (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)GetComponent(ClientComponentsLookup.ProcessDelay); } }
    public bool hasProcessDelay { get { return HasComponent(ClientComponentsLookup.ProcessDelay); } }

    /// <summary>
    /// Stores the Process delay as a float count of seconds, with the same unchecked range as the
    /// other delay adders.
    /// </summary>
    public void AddProcessDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent));
        component.seconds = newSeconds;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a new ProcessDelay component rather than editing seconds on the current one.
    /// </summary>
    public void ReplaceProcessDelay(float newSeconds) {
        var index = ClientComponentsLookup.ProcessDelay;
        var component = (Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent)CreateComponent(index, typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes.ProcessDelayComponent));
        component.seconds = newSeconds;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears only the ProcessDelay index.
    /// </summary>
    public void RemoveProcessDelay() {
        RemoveComponent(ClientComponentsLookup.ProcessDelay);
    }
}
