/*
 * Drives the aiming crosshair: it shows and hides it, moves it, toggles an active-aim overlay, and
 * passes hit and kill notifications to a hit visualizer through a private model object. Init must
 * run first so the crosshair starts hidden. Show and Hide both go through SetVisibility. That
 * method initialises the visualizer with the model when the crosshair is shown and uninitialises
 * it when it is hidden. Hit and Kill dispatch on the model's events whether or not the crosshair
 * is visible.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class CrosshairView : MonoBehaviour, ICrosshairUI
    {
        private readonly ModelComponentHitVisualizer _hitModel = new ModelComponentHitVisualizer();

        [SerializeField] 
        private RectTransform crosshair;

        [SerializeField] 
        private RectTransform leftBorder;

        [SerializeField] 
        private RectTransform rightBorder;

        [SerializeField] 
        private RectTransform captureTargetPosition;

        [SerializeField] 
        private GuiComponentHitVisualizer hitVisualizer;

        [SerializeField] 
        private CanvasGroup activeAim;

        private bool _visible;

        public void Init()
        {
            // Init clears the flag along with deactivating the object, so the next Show passes
            // SetVisibility's equality check and initialises the visualizer.
            _visible = false;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            SetVisibility(true);
        }

        public void Hide()
        {
            SetVisibility(false);
        }

        public void Hit()
        {
            _hitModel.OnHit.Dispatch(this, GameEventArgs.Empty);
        }

        public void Kill()
        {
            _hitModel.OnKill.Dispatch(this, GameEventArgs.Empty);
        }

        public void SetPosition(Vector2 position, bool clamp)
        {
            if (clamp)
            {
                // Only x is clamped, between the two borders' world x positions, and y passes
                // through. For example, with borders at 100 and 500, an x of 620 becomes 500.
                crosshair.position = new Vector2(Mathf.Clamp(position.x, leftBorder.transform.position.x, rightBorder.transform.position.x), position.y);
            }
            else
            {
                crosshair.position = position;
            }
        }

        public Vector2 CaptureTargetPosition => captureTargetPosition.anchoredPosition;
        
        public void SetActiveAim(bool value)
        {
            // Only the overlay's alpha changes, and the canvas group's object stays active.
            activeAim.alpha = value ? 1 : 0;
        }

        private void SetVisibility(bool newValue)
        {
            // Unchanged values return early, so Init and Uninit on the visualizer alternate and
            // never run twice in a row.
            if (_visible == newValue)
                return;

            if (newValue)
            {
                // The crosshair sits outside any GUI view, so it has no process aggregator to
                // give; the hit visualizer runs no processes.
                hitVisualizer.Init(_hitModel, null);
            }
            else
            {
                hitVisualizer.Uninit();
            }
            
            gameObject.SetActive(newValue);
            _visible = newValue;
        }
    }
}
