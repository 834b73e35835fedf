/*
 * Command carrying tutorial step ids to mark as completed; Finish builds one holding the single
 * step "metatutorialfinished".
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Tutorial
{
    public class TutorialStepMarkAsCompletedCommand: ICommand
    {
        public string[] steps;

        public static TutorialStepMarkAsCompletedCommand Finish()
        {
            return new TutorialStepMarkAsCompletedCommand { steps = new[] {"metatutorialfinished"} };
        }
    }
}
