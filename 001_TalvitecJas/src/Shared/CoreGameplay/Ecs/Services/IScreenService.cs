using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The size of the game screen in pixels.
    /// </summary>
    public interface IScreenService
    {
        Vector2 Center { get; }

        float Height { get; }
    }
}
