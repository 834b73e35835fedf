/*
 * Resolves which prefab a GUI view should use on the current platform: each request's prefab path
 * is passed through an override config, and the result is wrapped in a new ViewDescription. The
 * config asset is loaded once, on first use, from the embedded UI resource context, then reused.
 */
using Talvitec.Jas.Client.Core.GUI.System;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public class GuiViewResolver : IGuiViewResolver
    {
        private GuiOverrideConfig _config;
        private readonly IResourceContextManager _resourceContextManager;

        private GuiOverrideConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = _resourceContextManager.GetAsset<GuiOverrideConfig>("UI/GuiOverrideConfig", "embeddedUiResourceContext").Value;
                }

                return _config;
            }
        }
        
        public GuiViewResolver(IResourceContextManager resourceContextManager)
        {
            _resourceContextManager = resourceContextManager;
        }
        
        public ViewDescription GetViewDescription(ViewDescription viewDescription)
        {
            return ViewDescription.Create(Config.GetOverridePath(PlatformHelper.CurrentPlatform, viewDescription.PathToPrefab));
        }
    }
}
