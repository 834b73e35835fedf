/*
 * Lets callers check and set whether the core tutorial is completed.
 */
namespace Talvitec.Jas.Client.MetaTutorial
{
    public interface ICoreTutorialController
    {
        bool IsCoreTutorialCompleted();
        void MarkCoreTutorialAsCompleted();
    }
}
