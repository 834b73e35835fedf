/*
 * Keeps GUI screen controllers alive between uses. Init creates the main screen and armory shop
 * dialogs through the GUI manager, hides them and stores each under its prefab path. Get returns a
 * stored screen, or creates and stores one on first request. Dispose closes every stored screen
 * and empties the cache.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System.BaseController;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Zenject;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public sealed class GuiScreensCache : global::System.IDisposable
    {
        /// <summary>
        /// Filled by Zenject field injection, so the container must inject this instance before
        /// Init or Get is called.
        /// </summary>
        [Inject]
        private readonly IGuiManager _guiManager;

        private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();

        public void Init()
        {
            LoadScreen<GuiControllerMainScreen>(GuiMap.MainScreen);
            LoadScreen<GuiControllerArmoryShop>(GuiMap.ArmoryShop);
        }

        private TScreen LoadScreen<TScreen>(ViewDescription screenDescription)
            where TScreen : GUIControllerBase<ModelsComponentContainer>, ICacheScreen, new()
        {
            // Every cached screen is created in the fixed "commonUiResourceContext" resource
            // context with the default screen options.
            var screen = _guiManager.CreateDialog<TScreen, GuiComponentedView, ModelsComponentContainer>(screenDescription, ShowDialogOptions.DefaultScreenOption, "commonUiResourceContext");
            screen.SetActive(false);
            // Dictionary.Add throws on a duplicate path, so calling Init again without Dispose in
            // between fails on the first screen.
            _cache.Add(screenDescription.PathToPrefab, screen);
            return screen;
        }

        public TScreen Get<TScreen>(ViewDescription screenDescription) where TScreen : GUIControllerBase<ModelsComponentContainer>, ICacheScreen, new()
        {
            if (_cache.TryGetValue(screenDescription.PathToPrefab, out var value))
            {
                // The cast throws InvalidCastException if the path was cached under a different
                // controller type.
                return (TScreen)value;
            }

            return LoadScreen<TScreen>(screenDescription);
        }

        public void Dispose()
        {
            foreach (var screen in _cache.Values)
            {
                ((GUIControllerBase<ModelsComponentContainer>)screen).Close();
            }

            _cache.Clear();
        }
    }
}
