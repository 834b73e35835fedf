// Stands in for the meta server's handler of 009's TutorialStepMarkAsCompletedCommand: each step is
// marked completed.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class TutorialStepMarkAsCompletedCommandHandler : IHandler<TutorialStepMarkAsCompletedCommand>
    {
        public void Handle(Context context, TutorialStepMarkAsCompletedCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var step in command.steps)
                player.Tutorial.MarkTutorialStepAsCompleted(step);
        }
    }
}
