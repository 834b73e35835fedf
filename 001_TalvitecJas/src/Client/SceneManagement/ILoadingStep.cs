/*
 * One loading step with a float Weight and a Loading call that returns an ILoadingOperation.
 */
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface ILoadingStep
    {
        float Weight { get; }
        ILoadingOperation Loading();
    }
}
