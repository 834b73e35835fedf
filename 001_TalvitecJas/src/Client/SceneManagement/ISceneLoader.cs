/*
 * Starts loading a scene from its description, returns an operation, and has a separate
 * FinishLoading call.
 */
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface ISceneLoader
    {
        ILoadingOperation StartLoad(SceneLoadingDescription loadingDescription);
        void FinishLoading();
    }
}
