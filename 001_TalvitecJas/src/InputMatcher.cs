/// <summary>
/// Builds Entitas matchers for Input entities. The AllOf and AnyOf overloads pass straight to
/// Matcher&lt;InputEntity&gt;, taking either component indices from InputComponentsLookup or other
/// matchers. Each named property builds an AllOf matcher for its one component index on first read.
/// It then sets the matcher's componentNames to the lookup's names, so the matcher's text shows
/// names instead of bare indices, and caches it in a static field so later reads return the same
/// instance. InputContext reads TutorialFinishRequest this way through GetGroup. A new component
/// needs its own field and property using the matching lookup constant.
/// </summary>
public sealed class InputMatcher {

    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AllOf(indices);
    }

    public static Entitas.IAllOfMatcher<InputEntity> AllOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AllOf(matchers);
    }

    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<InputEntity>.AnyOf(indices);
    }

    public static Entitas.IAnyOfMatcher<InputEntity> AnyOf(params Entitas.IMatcher<InputEntity>[] matchers) {
        return Entitas.Matcher<InputEntity>.AnyOf(matchers);
    }

    static Entitas.IMatcher<InputEntity> _matcherCheatStartGameInputEvent;

    public static Entitas.IMatcher<InputEntity> CheatStartGameInputEvent {
        get {
            if (_matcherCheatStartGameInputEvent == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.CheatStartGameInputEvent);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherCheatStartGameInputEvent = matcher;
            }

            return _matcherCheatStartGameInputEvent;
        }
    }

    static Entitas.IMatcher<InputEntity> _matcherSpawnCharacterFromDropTeamSlotEvent;

    public static Entitas.IMatcher<InputEntity> SpawnCharacterFromDropTeamSlotEvent {
        get {
            if (_matcherSpawnCharacterFromDropTeamSlotEvent == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.SpawnCharacterFromDropTeamSlotEvent);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherSpawnCharacterFromDropTeamSlotEvent = matcher;
            }

            return _matcherSpawnCharacterFromDropTeamSlotEvent;
        }
    }

    static Entitas.IMatcher<InputEntity> _matcherTutorialFinishRequest;

    public static Entitas.IMatcher<InputEntity> TutorialFinishRequest {
        get {
            if (_matcherTutorialFinishRequest == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.TutorialFinishRequest);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherTutorialFinishRequest = matcher;
            }

            return _matcherTutorialFinishRequest;
        }
    }

    static Entitas.IMatcher<InputEntity> _matcherUpdatePlayerAbilityInputEvent;

    public static Entitas.IMatcher<InputEntity> UpdatePlayerAbilityInputEvent {
        get {
            if (_matcherUpdatePlayerAbilityInputEvent == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.UpdatePlayerAbilityInputEvent);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherUpdatePlayerAbilityInputEvent = matcher;
            }

            return _matcherUpdatePlayerAbilityInputEvent;
        }
    }

    static Entitas.IMatcher<InputEntity> _matcherUpdatePlayerInputEvent;

    public static Entitas.IMatcher<InputEntity> UpdatePlayerInputEvent {
        get {
            if (_matcherUpdatePlayerInputEvent == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.UpdatePlayerInputEvent);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherUpdatePlayerInputEvent = matcher;
            }

            return _matcherUpdatePlayerInputEvent;
        }
    }

    static Entitas.IMatcher<InputEntity> _matcherUpdatePlayerPetalsInputEvent;

    public static Entitas.IMatcher<InputEntity> UpdatePlayerPetalsInputEvent {
        get {
            if (_matcherUpdatePlayerPetalsInputEvent == null) {
                var matcher = (Entitas.Matcher<InputEntity>)Entitas.Matcher<InputEntity>.AllOf(InputComponentsLookup.UpdatePlayerPetalsInputEvent);
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherUpdatePlayerPetalsInputEvent = matcher;
            }

            return _matcherUpdatePlayerPetalsInputEvent;
        }
    }
}
