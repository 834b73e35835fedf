/// <summary>
/// Slot indices for service-locator entities, in the order of the full type names (the index the
/// entity accessors read). TotalComponents (8) must match both arrays, which keep the same order.
/// </summary>
public static class ServiceLocatorComponentsLookup
{
    /// <summary>
    /// Each constant indexes both componentNames and componentTypes. For example, BotManager = 5
    /// picks the name "BotManager" and the type BotManagerComponent.
    /// </summary>
    public const int AnalyticsClient = 0;
    public const int HudElementsController = 1;
    public const int TutorialEventsHistory = 2;
    public const int TutorialTasksController = 3;
    public const int AiBehaviourFactory = 4;
    public const int BotManager = 5;
    public const int InterpolationManager = 6;
    public const int HierarchyLocator = 7;

    /// <summary>
    /// Equals the highest index plus one. Adding a slot means raising this value and adding an
    /// entry to both arrays at the matching position.
    /// </summary>
    public const int TotalComponents = 8;

    /// <summary>
    /// Display names are the type names without the Component suffix. Matchers use them to label
    /// indices.
    /// </summary>
    public static readonly string[] componentNames =
    {
        "AnalyticsClient",
        "HudElementsController",
        "TutorialEventsHistory",
        "TutorialTasksController",
        "AiBehaviourFactory",
        "BotManager",
        "InterpolationManager",
        "HierarchyLocator"
    };

    /// <summary>
    /// One type per slot. Reordering this array without the constants and names would make an index
    /// read a different component than its name says.
    /// </summary>
    public static readonly System.Type[] componentTypes =
    {
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.AnalyticsClientComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.HudElementsControllerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TutorialEventsHistoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.TutorialTasksControllerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiBehaviourFactoryComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.BotManagerComponent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation.InterpolationManagerComponent),
        typeof(Talvitec.Jas.Shared.Hierarchy.HierarchyLocatorComponent)
    };
}
