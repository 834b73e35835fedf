/*
 * Supplies matchers for the Debug context. Each component property builds an AllOf matcher for one
 * component index on first access, keeps it in its static field and returns that same instance
 * afterwards; the AllOf and AnyOf helpers forward to Entitas and create a new matcher on every
 * call.
 */
using Entitas;
#pragma warning disable
public sealed class DebugMatcher {
    static Entitas.IMatcher<DebugEntity> _matcherDebugCircle;
    public static Entitas.IMatcher<DebugEntity> DebugCircle
    {
        get
        {
            // Built only on the first read; later reads skip straight to the cached instance.
            if (_matcherDebugCircle == null)
            {
                var matcher = (Entitas.Matcher<DebugEntity>)Entitas.Matcher<DebugEntity>.AllOf(DebugComponentsLookup.DebugCircle);
                // Attaching the lookup's names lets the matcher describe itself by component name
                // rather than bare index.
                matcher.componentNames = DebugComponentsLookup.componentNames;
                _matcherDebugCircle = matcher;
            }

            return _matcherDebugCircle;
        }
    }
    static Entitas.IMatcher<DebugEntity> _matcherDebugLine;
    public static Entitas.IMatcher<DebugEntity> DebugLine
    {
        get
        {
            if (_matcherDebugLine == null)
            {
                var matcher = (Entitas.Matcher<DebugEntity>)Entitas.Matcher<DebugEntity>.AllOf(DebugComponentsLookup.DebugLine);
                matcher.componentNames = DebugComponentsLookup.componentNames;
                _matcherDebugLine = matcher;
            }

            return _matcherDebugLine;
        }
    }
    static Entitas.IMatcher<DebugEntity> _matcherDestroy;
    public static Entitas.IMatcher<DebugEntity> Destroy
    {
        get
        {
            if (_matcherDestroy == null)
            {
                var matcher = (Entitas.Matcher<DebugEntity>)Entitas.Matcher<DebugEntity>.AllOf(DebugComponentsLookup.Destroy);
                matcher.componentNames = DebugComponentsLookup.componentNames;
                _matcherDestroy = matcher;
            }

            return _matcherDestroy;
        }
    }

    /// <summary>
    /// Uncached and without names attached, e.g. AllOf(DebugComponentsLookup.DebugCircle,
    /// DebugComponentsLookup.Destroy) matches only entities holding both components.
    /// </summary>
    public static Entitas.IAllOfMatcher<DebugEntity> AllOf(params int[] indices)
    {
        return Entitas.Matcher<DebugEntity>.AllOf(indices);
    }

    public static Entitas.IAllOfMatcher<DebugEntity> AllOf(params Entitas.IMatcher<DebugEntity>[] matchers)
    {
        return Entitas.Matcher<DebugEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Matches entities holding at least one given index, such as DebugCircle or DebugLine.
    /// </summary>
    public static Entitas.IAnyOfMatcher<DebugEntity> AnyOf(params int[] indices)
    {
        return Entitas.Matcher<DebugEntity>.AnyOf(indices);
    }

    public static Entitas.IAnyOfMatcher<DebugEntity> AnyOf(params Entitas.IMatcher<DebugEntity>[] matchers)
    {
        return Entitas.Matcher<DebugEntity>.AnyOf(matchers);
    }
}
