using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A HUD marker that follows an entity on screen, labelled with its name.
    /// </summary>
    public interface IVisibilityMarkerUI
    {
        void Move(Vector3 screenPosition);

        void SetName(string newName);
    }
}
