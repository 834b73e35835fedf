/// <summary>
/// Holds Input entities and is built from InputComponentsLookup's count, names and types, with a
/// SafeAERC reference counter per entity and a factory that creates InputEntity. The
/// tutorial-finish request is exposed as one boolean. Reading it checks whether the
/// TutorialFinishRequest group has an entity. Setting it to true when none exists creates one
/// entity carrying the component. Setting it to false destroys that entity. Assigning the current
/// value does nothing.
/// </summary>
public sealed class InputContext : Entitas.Context<InputEntity> {

    public InputEntity tutorialFinishRequestEntity { get { return GetGroup(InputMatcher.TutorialFinishRequest).GetSingleEntity(); } }
    public bool isTutorialFinishRequest
    {
        get { return tutorialFinishRequestEntity != null; }
        set
        {
            var entity = tutorialFinishRequestEntity;
            if (value != (entity != null)) {
                if (value) {
                    CreateEntity().isTutorialFinishRequest = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }
	
	public InputContext()
		
	: base(InputComponentsLookup.TotalComponents,
        0,
        new Entitas.ContextInfo("Input",
            InputComponentsLookup.componentNames,
            InputComponentsLookup.componentTypes),
        (entity) =>

            new Entitas.SafeAERC(entity),
        () => new InputEntity()
    )	{
	}
}
