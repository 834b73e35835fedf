/// <summary>
/// Maps each Input-context component to a fixed integer index that entities, matchers and the
/// context all share. The constants 0 to 5 index both componentNames and componentTypes, so the
/// three lists must stay in the same order. TotalComponents is the length of those arrays, and
/// InputContext passes it to Entitas as the component count. For example, index 5 selects the name
/// "TutorialFinishRequest" and the type TutorialFinishRequestComponent. Adding a component means
/// appending to the constants and both arrays, then raising TotalComponents.
/// </summary>
public static class InputComponentsLookup {

    public const int SpawnCharacterFromDropTeamSlotEvent = 0;
    public const int UpdatePlayerAbilityInputEvent = 1;
    public const int UpdatePlayerInputEvent = 2;
    public const int UpdatePlayerPetalsInputEvent = 3;
    public const int CheatStartGameInputEvent = 4;
    public const int TutorialFinishRequest = 5;

    public const int TotalComponents = 6;

    public static readonly string[] componentNames = {
        "SpawnCharacterFromDropTeamSlotEvent",
        "UpdatePlayerAbilityInputEvent",
        "UpdatePlayerInputEvent",
        "UpdatePlayerPetalsInputEvent",
        "CheatStartGameInputEvent",
        "TutorialFinishRequest"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.SpawnCharacterFromDropTeamSlotEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerAbilityInputEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerInputEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events.UpdatePlayerPetalsInputEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats.CheatStartGameInputEvent),
        typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.TutorialFinishRequestComponent)
    };
}
