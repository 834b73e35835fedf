/*
 * HUD aim frame controller: set up from IAimSettings, shown or hidden, switched between Auto and
 * Manual modes, and its rect updated or reset using a delta time.
 */
namespace Talvitec.Jas.Client.Features.Hud
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
    using UnityEngine;

    public interface IGuiControllerAimFrame
    {
        void Setup(IAimSettings settings);
        void Show();
        void Hide();
        void SetMode(Mode mode);
        void UpdateRect(Rect rect, float deltaTime);
        void ResetRect(float deltaTime);

        public enum Mode
        {
            Auto,
            Manual
        }
    }
}
