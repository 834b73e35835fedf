/*
 * Runs application start-up: Start begins the pipeline and GoToNextState moves it forward one
 * state.
 */
namespace Talvitec.Jas.Client.SceneManagement.Flow
{
    public interface IInitializeApplicationPipeline
    {
        void Start();
        void GoToNextState();
    }
}
