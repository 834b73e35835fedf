/*
 * Tracks tutorial progress by string step names and reports whether the tutorial is finished.
 */
namespace Talvitec.Jas.Meta.Model.Tutorial
{
    public interface ITutorialProgressManager
    {
        bool IsFinished { get; }

        bool IsTutorialStepCompleted(string tutorialStep);

        void MarkTutorialStepAsCompleted(string tutorialStep);
    }
}
