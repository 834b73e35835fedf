/*
 * Gives each of the eight service-locator slots a single-component matcher that is built on first
 * request and reused afterwards. Every property follows the same path: check its static field, and
 * if the field is empty, build an AllOf matcher from the slot index in
 * ServiceLocatorComponentsLookup, attach the shared name array and store it. The property then
 * returns the stored matcher. The fields are static, so all callers and contexts in the process
 * share one instance per slot. The indices come from the lookup class, so the two classes must
 * change together.
 */
using Entitas;

/// <summary>
/// Caches one matcher per service-locator component for the lifetime of the process.
/// </summary>
public sealed class ServiceLocatorMatcher
{
    /// <summary>
    /// One cached matcher per slot, null until its property is first read; nothing here resets
    /// them.
    /// </summary>
    private static IMatcher<ServiceLocatorEntity> _matcherAnalyticsClient;
    private static IMatcher<ServiceLocatorEntity> _matcherHudElementsController;
    private static IMatcher<ServiceLocatorEntity> _matcherTutorialEventsHistory;
    private static IMatcher<ServiceLocatorEntity> _matcherTutorialTasksController;
    private static IMatcher<ServiceLocatorEntity> _matcherAiBehaviourFactory;
    private static IMatcher<ServiceLocatorEntity> _matcherBotManager;
    private static IMatcher<ServiceLocatorEntity> _matcherInterpolationManager;
    private static IMatcher<ServiceLocatorEntity> _matcherHierarchyLocator;

    /// <summary>
    /// Matches entities that carry the AnalyticsClient slot (index 0). The same pattern repeats for
    /// the other seven properties, which differ only in their field and index.
    /// </summary>
    public static IMatcher<ServiceLocatorEntity> AnalyticsClient
    {
        get
        {
            // The field is null only before the first read; later reads skip construction and
            // return the stored matcher.
            if (_matcherAnalyticsClient == null)
            {
                // AllOf with one index matches any entity that has that component. The cast to the
                // concrete Matcher type is needed because componentNames is assigned on that
                // class, not through IMatcher.
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.AnalyticsClient);
                // Sharing the lookup's name array lets the matcher print names such as
                // "AnalyticsClient" instead of bare index numbers.
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherAnalyticsClient = matcher;
            }

            // Returns the same instance on every call after the first.
            return _matcherAnalyticsClient;
        }
    }

    public static IMatcher<ServiceLocatorEntity> HudElementsController
    {
        get
        {
            if (_matcherHudElementsController == null)
            {
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.HudElementsController);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherHudElementsController = matcher;
            }

            return _matcherHudElementsController;
        }
    }

    public static IMatcher<ServiceLocatorEntity> TutorialEventsHistory
    {
        get
        {
            if (_matcherTutorialEventsHistory == null)
            {
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.TutorialEventsHistory);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherTutorialEventsHistory = matcher;
            }

            return _matcherTutorialEventsHistory;
        }
    }

    public static IMatcher<ServiceLocatorEntity> TutorialTasksController
    {
        get
        {
            if (_matcherTutorialTasksController == null)
            {
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.TutorialTasksController);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherTutorialTasksController = matcher;
            }

            return _matcherTutorialTasksController;
        }
    }

    public static IMatcher<ServiceLocatorEntity> AiBehaviourFactory
    {
        get
        {
            if (_matcherAiBehaviourFactory == null)
            {
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.AiBehaviourFactory);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherAiBehaviourFactory = matcher;
            }

            return _matcherAiBehaviourFactory;
        }
    }

    public static IMatcher<ServiceLocatorEntity> BotManager
    {
        get
        {
            if (_matcherBotManager == null)
            {
                // Example: the lookup gives index 5, so this matcher selects entities whose slot 5
                // holds a BotManagerComponent.
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.BotManager);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherBotManager = matcher;
            }

            return _matcherBotManager;
        }
    }

    public static IMatcher<ServiceLocatorEntity> InterpolationManager
    {
        get
        {
            if (_matcherInterpolationManager == null)
            {
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.InterpolationManager);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherInterpolationManager = matcher;
            }

            return _matcherInterpolationManager;
        }
    }

    public static IMatcher<ServiceLocatorEntity> HierarchyLocator
    {
        get
        {
            if (_matcherHierarchyLocator == null)
            {
                // This is the last slot, index 7, and the only component here outside the
                // CoreGameplay namespace.
                var matcher = (Matcher<ServiceLocatorEntity>) Matcher<ServiceLocatorEntity>.AllOf(ServiceLocatorComponentsLookup.HierarchyLocator);
                matcher.componentNames = ServiceLocatorComponentsLookup.componentNames;
                _matcherHierarchyLocator = matcher;
            }

            return _matcherHierarchyLocator;
        }
    }
}
