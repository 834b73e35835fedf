/*
 * Battle HUD MonoBehaviour that finds its child UI components once and hands them to gameplay
 * code. InitWith must run first: it looks up the cheats view, crosshair and visibility marker
 * manager among the children, and only then sets _initialized. The getters and PollEventsTo throw
 * a JasException before that. Input polling is forwarded to the cheats view, and visibility
 * markers are created and removed through the marker manager.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using CoreGameplay.Features.Visibility;
    using Shared;
    using Shared.CoreGameplay.Ecs.Features.Aiming;
    using Shared.CoreGameplay.Ecs.Services;
    using Shared.CoreGameplay.Ecs.Views;
    using Shared.CoreGameplay.UI.BattleHud;
    using Shared.Exceptions;
    using UI.BattleHud;
    using UnityEngine;

    public class UnityBattleHudService : MonoBehaviour, IBattleHudService, IInputEventsProvider
    {
        private bool _initialized;
        private ICheatsView _cheatsView;
        private ICrosshairUI _crosshair;
        private VisibilityMarkerManager _visibilityMarkerManager;
        
        /// <summary>
        /// Public, so Unity serializes it and it is assigned in the inspector; GetAimZoneResolver
        /// returns it directly.
        /// </summary>
        public ScreenZoneUnity screenZone;

        public void InitWith()
        {
            InitCheatsView();
            InitCrosshairView();
            InitVisibilityMarkerManager();
            _initialized = true;
        }

        public void PollEventsTo(InputContext context)
        {
            EnsureInitialized();
            _cheatsView.PollEventsTo(context);
        }

        public ICheatsView GetCheatsView()
        {
            EnsureInitialized();
            return _cheatsView;
        }

        public ICrosshairUI GetCrosshair()
        {
            EnsureInitialized();
            return _crosshair;
        }

        public IVisibilityMarkerUI CreateVisibilityMarker()
        {
            return _visibilityMarkerManager.CreateMarker();
        }

        public void RemoveVisibilityMarker(IVisibilityMarkerUI marker)
        {
            _visibilityMarkerManager.RemoveVisibilityMarker(marker);
        }

        public IAimZoneResolver GetAimZoneResolver()
        {
            EnsureInitialized();
            return screenZone;
        }

        private void EnsureInitialized()
        {
            if (!_initialized)
            {
                throw new JasException("Battle HUD not initialized");
            }
        }

        private void InitCrosshairView()
        {
            // Passing true includes inactive children, so a hidden crosshair is still found; the
            // cheats view and marker manager lookups only find active children.
            _crosshair = GetComponentInChildren<CrosshairView>(true);
        }

        private void InitVisibilityMarkerManager()
        {
            _visibilityMarkerManager = GetComponentInChildren<VisibilityMarkerManager>();
        }

        private void InitCheatsView()
        {
            _cheatsView = GetComponentInChildren<CheatsView>();
        }
    }
}
