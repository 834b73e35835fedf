/*
 * Tutorial action that shows a connect pop-up on mobile platforms to players the social network
 * manager does not report as authenticated, and succeeds at once in any other case. When the
 * pop-up is shown, the action listens for its close event and returns Running until that event
 * sets the flag. OnEnd unsubscribes and closes the dialog.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.MainMenu;
using Talvitec.Jas.Client.Utils;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("ShowGoogleConnectPopUp")]
    public sealed class MetaTutorShowGoogleConnectPopUp : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString titleLocalizationKey;

        [SerializeField]
        private SharedString messageLocalizationKey;

        [SerializeField]
        private SharedString buttonLocalizationKey;

        private GuiControllerConnectGooglePlayPopUp _dialog;
        private bool _isDialogClosed;

        public override void OnStart()
        {
            base.OnStart();
            _isDialogClosed = false;

            // On a non-mobile platform no dialog is created, and the flag is set so that the first
            // update returns Success.
            if (PlatformHelper.IsMobilePlatform is false)
            {
                _isDialogClosed = true;
                return;
            }

            // An already authenticated player also skips the pop-up in the same way.
            if (locator.SocialNetworkManager.IsAuthenticated)
            {
                _isDialogClosed = true;
                return;
            }

            _dialog = locator.GUIManager.CreateDialog<GuiControllerConnectGooglePlayPopUp, GuiComponentedView, ModelsComponentContainer>(
                GuiMap.ConnectGooglePlayPopUp,
                ShowDialogOptions.DefaultDialogOption,
                "commonUiResourceContext"
            );

            _dialog.OnPopUpClose.AddSubscription(OnPopUpClosed);
        }

        public override TaskStatus OnUpdate()
        {
            if (_isDialogClosed)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        private void OnPopUpClosed(object sender, GameEventArgs args)
        {
            _isDialogClosed = true;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            // The null-conditional calls cover the case where OnStart returned early before it
            // created a dialog.
            _dialog?.OnPopUpClose.RemoveSubscription(OnPopUpClosed);
            _dialog?.Close();
        }
    }
}
