/*
 * Tutorial action that opens a block pop-up built from localization keys and a list of messages,
 * then keeps the task Running until the pop-up's action button is clicked. OnStart creates the
 * dialog and subscribes to the click, and the click handler only sets a flag. OnUpdate turns that
 * flag into Success, and OnEnd unsubscribes and closes the dialog, so the pop-up stays open until
 * the task ends.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.PopUps;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShowBlockPopUp")]
    public sealed class MetaTutorShowBlockPopUp : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString titleLocalizationKey;

        [SerializeField]
        private SharedString[] messages;

        [SerializeField]
        private SharedString buttonLocalizationKey;

        private GuiControllerBlockPopUp _dialog;

        private bool _isDialogClosed;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset on each start, so a task that runs again waits for a new click
            // instead of succeeding at once.
            _isDialogClosed = false;

            _dialog = locator.GUIManager.CreateDialog<GuiControllerBlockPopUp, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.BlockPopUp,
                ShowDialogOptions.DefaultDialogOption,
                "commonUiResourceContext"
            );

            _dialog.SetupWithLocalizationKey(titleLocalizationKey.Value, buttonLocalizationKey.Value);
            _dialog.OnActionButtonClicked.AddSubscription(OnActionButtonClicked);

            // Messages are added in array order after setup, and an empty array adds no message.
            foreach (SharedString message in messages)
            {
                _dialog.AddMessage(message.Value);
            }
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
