/*
 * Tracks meta tutorial progress: a settable flag for the current step, completion by step name,
 * and completion of the whole tutorial.
 */
namespace Talvitec.Jas.Client.MetaTutorial
{
    public interface IMetaTutorialController
    {
        bool IsCurrentStepCompleted { get; set; }
        bool IsCompleted { get; }
        bool IsStepCompleted(string step);
        void MarkStepCompleted(string step);
        void CompleteTutorial();
    }
}
