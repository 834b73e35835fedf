/*
 * Holds the current hangar scene references and can rebuild them.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
    public interface ISceneReferencesManager
    {
        HangarSceneReferences CurrentSceneReference { get; }
        void Rebuild();
    }
}
