/*
 * Tutorial action that starts the nickname change flow and returns Running until the nickname
 * controller raises its close event, then Success. OnEnd only removes the subscription and leaves
 * closing to the controller.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShowChangeNickNameDialog")]
    public sealed class MetaTutorShowChangeNickNameDialog : BaseMetaTutorialAction
    {
        private bool _isDialogClosed;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset on every start, so a repeated run waits for a new close.
            _isDialogClosed = false;

            locator.ChangeNicknameController.ChangeNickName();
            // The subscription is made after ChangeNickName is called, so a close raised
            // synchronously inside that call would not be seen.
            locator.ChangeNicknameController.OnClose.AddSubscription(OnClosed);
        }

        public override TaskStatus OnUpdate()
        {
            if (_isDialogClosed)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        private void OnClosed(object sender, GameEventArgs args)
        {
            _isDialogClosed = true;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.ChangeNicknameController.OnClose.RemoveSubscription(OnClosed);
        }
    }
}
