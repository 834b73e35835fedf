namespace Talvitec.Jas.Shared.CoreGameplay.UI
{
    /// <summary>
    /// Shows and hides HUD elements and their guides for the tutorial's scenario actions.
    /// </summary>
    public interface IHudElementController
    {
        void Show(HudElement element, bool withAnimation);

        void Hide(HudElement element);

        void ShowGuide(HudElement element);

        void HideGuide(HudElement element);
    }
}
