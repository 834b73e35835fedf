/*
 * Crosshair display: init, show and hide, hit and kill feedback, positioning with optional
 * clamping, a captured target position, and an active-aim toggle.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming {
    public interface ICrosshairUI {
        void Init();
        void Show();
        void Hide();
        void Hit();
        void Kill();
        void SetPosition(Vector2 position, bool clamp);
        Vector2 CaptureTargetPosition { get;}
        void SetActiveAim(bool value);
    }
}
