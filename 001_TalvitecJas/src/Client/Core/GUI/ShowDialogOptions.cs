/*
 * Describes how a dialog is shown: mode, UI layer, whether other areas are blocked, whether the
 * background fades, and whether other dialogs close. Static properties provide named presets, each
 * returning a new value on every access.
 */
using System;
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.Core.GUI
{
    [Serializable]
    public struct ShowDialogOptions
    {
        public ShowDialogMode Mode;
        public UILayers Layer;
        public bool BlockOtherArea;
        public bool FadeBackground;
        public bool CloseAllOtherDialogs;

        public ShowDialogOptions(ShowDialogMode mode, UILayers layer, bool blockOtherArea = true, bool fadeBackground = true, bool closeAllOtherDialogs = false)
        {
            Mode = mode;
            Layer = layer;
            FadeBackground = fadeBackground;
            BlockOtherArea = blockOtherArea;
            CloseAllOtherDialogs = closeAllOtherDialogs;
        }
        
        /// <summary>
        /// Single-layer form: Cascade mode, blocking and fading on, other dialogs left open,
        /// matching the full constructor's defaults.
        /// </summary>
        public ShowDialogOptions(UILayers layer)
        {
            Mode = ShowDialogMode.Cascade;
            Layer = layer;
            FadeBackground = true;
            BlockOtherArea = true;
            CloseAllOtherDialogs = false;
        }

        /// <summary>
        /// Neither screen preset fades. DefaultScreenOption leaves other areas unblocked, while
        /// ScreenOptionWithInputBlock blocks them.
        /// </summary>
        public static ShowDialogOptions DefaultScreenOption => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Screen, false, false);
        public static ShowDialogOptions ScreenOptionWithInputBlock => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Screen, true, false);
        public static ShowDialogOptions DefaultDialogOption => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Dialog, true);
        /// <summary>
        /// The named argument keeps blockOtherArea at its default true while turning fading off.
        /// </summary>
        public static ShowDialogOptions DialogWithoutFade => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Dialog, fadeBackground:false);
        public static ShowDialogOptions DefaultLoadingOption => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Loading, true, false);
        public static ShowDialogOptions ErrorOption => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Error, true, false);
        /// <summary>
        /// Same Error layer as ErrorOption but without blocking other areas.
        /// </summary>
        public static ShowDialogOptions ErrorWidget => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Error, false, false);
        public static ShowDialogOptions ModalDialog => new ShowDialogOptions(ShowDialogMode.Cascade, UILayers.Modal);
    }
}
