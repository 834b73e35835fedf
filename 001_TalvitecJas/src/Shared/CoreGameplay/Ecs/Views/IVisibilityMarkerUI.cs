using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A HUD marker that follows an entity on screen, coloured by its union and labelled with its
    /// name.
    /// </summary>
    public interface IVisibilityMarkerUI
    {
        void Move(Vector3 screenPosition);

        void SetUnion(Union union);

        void SetName(string newName);
    }
}
