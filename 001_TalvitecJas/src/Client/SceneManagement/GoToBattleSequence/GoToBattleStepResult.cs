/*
 * Outcome of one go-to-battle step: wait, continue to the next step, or abort.
 */
namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public enum GoToBattleStepResult
    {
        Wait,
        Continue,
        Abort
    }
}
