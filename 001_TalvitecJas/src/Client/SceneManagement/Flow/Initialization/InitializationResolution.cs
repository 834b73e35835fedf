/*
 * Result of an initialization check: keep waiting, or go to the next state.
 */
namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public enum InitializationResolution
    {
        Wait,
        GoToNextState
    }
}
