using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A view whose scene body the physics systems move: MoveTo moves it as far as it can go and
    /// returns where it ended; UpdateViewWithDataFromEntity puts it where its entity says.
    /// </summary>
    public interface IPhysicsViewController
    {
        Vector3 MoveTo(Vector3 newPosition);

        void UpdateViewWithDataFromEntity(bool extrapolation);
    }
}
