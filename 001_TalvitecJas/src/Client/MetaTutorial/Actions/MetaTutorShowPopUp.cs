/*
 * Tutorial action that shows a standard pop-up from three localization keys through
 * GuiControllerPopUpDialogCompanion. It returns Running until the action button is clicked, then
 * Success. OnEnd unsubscribes and closes the dialog, so the dialog lasts as long as the task does.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShowPopUp")]
    public sealed class MetaTutorShowPopUp : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString titleLocalizationKey;

        [SerializeField]
        private SharedString messageLocalizationKey;

        [SerializeField]
        private SharedString buttonLocalizationKey;

        private GuiControllerPopUpDialog _dialog;
        private bool _isDialogClosed;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is cleared on every start, so a rerun of the task waits for a new click.
            _isDialogClosed = false;

            // The keys are read once, when the dialog is created. Unlike the block pop-up there is
            // no list of messages, only a single message key.
            _dialog = GuiControllerPopUpDialogCompanion.ShowPopup(locator.GUIManager, locator.Localization,
                titleLocalizationKey.Value, messageLocalizationKey.Value, buttonLocalizationKey.Value);

            _dialog.OnActionButtonClicked.AddSubscription(OnActionButtonClicked);
        }

        public override TaskStatus OnUpdate()
        {
            if (_isDialogClosed)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        private void OnActionButtonClicked(object sender, GameEventArgs args)
        {
            _isDialogClosed = true;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            _dialog.OnActionButtonClicked.RemoveSubscription(OnActionButtonClicked);
            _dialog.Close();
        }
    }
}
