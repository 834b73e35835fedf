namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A component placed in a scene that joins the game: SceneSubViewInitSystem embeds it when the
    /// game starts and detaches it at teardown.
    /// </summary>
    public interface ISceneSubView
    {
        void Embed(Contexts contexts);
        void Detach();
    }
}
