/*
 * Caches the scene's HangarSceneReferences object, looking it up again each time Rebuild is
 * called.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
  public class SceneReferencesManager : ISceneReferencesManager
  {
    public void Rebuild()
    {
      CurrentSceneReference = UnityEngine.Object.FindObjectOfType<HangarSceneReferences>();
    }

    public HangarSceneReferences CurrentSceneReference { get; private set; }
  }
}
